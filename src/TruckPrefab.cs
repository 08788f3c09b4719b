using UnityEngine;

public static class TruckPrefab {

    /// <summary>
    /// The truck prefab with this shop id, from Resources/Trucks.
    /// </summary>
    public static TruckController getTruck(int id) {
        return Resources.Load<TruckController>("Trucks/" + id);
    }
}
