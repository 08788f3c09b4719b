using System.Globalization;

public static class FuncStr {

    /// <summary>
    /// 0 when the text is empty, null or no whole number.
    /// </summary>
    public static int parseInt(string text) {
        int value;
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) {
            return value;
        }
        return 0;
    }
}
