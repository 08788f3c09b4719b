using UnityEngine;

public static class FuncIns {

    /// <summary>
    /// Clones original under parent and keeps the original's name (no "(Clone)" suffix), so the
    /// clone can still be found by name.
    /// </summary>
    public static T Instantiate<T>(T original, Transform parent) where T : Object {
        T clone = Object.Instantiate(original, parent);
        clone.name = original.name;
        return clone;
    }
}
