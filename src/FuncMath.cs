public static class FuncMath {

    /// <summary>
    /// The sign of param: 1 for zero and above, -1 below zero.
    /// </summary>
    public static int laydau(float param) {
        return param >= 0 ? 1 : -1;
    }
}
