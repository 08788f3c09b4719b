using UnityEngine;

public static class LinePrefab {

    /// <summary>
    /// The line style prefab with this shop id, from Resources/Lines.
    /// </summary>
    public static MultipleLineDrawController getLine(int id) {
        return Resources.Load<MultipleLineDrawController>("Lines/" + id);
    }
}
