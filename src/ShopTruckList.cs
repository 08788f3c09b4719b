using UnityEngine;

/// <summary>
/// The truck skins, one per prefab in Resources/Trucks (index = id). Truck 0 is always owned.
/// </summary>
public static class ShopTruckList {
    static Truck[] _trucks;
    static GameIntegerPreference currentTruckID = new GameIntegerPreference("currentTruckID", 0);
    // The truck lent for the next level only; -1 is none. Not saved.
    static int truckPreuse = -1;

    public static Truck[] trucks {
        get {
            if (_trucks == null) {
                int count = Resources.LoadAll<TruckController>("Trucks").Length;
                _trucks = new Truck[count];
                for (int id = 0; id < count; id++) {
                    _trucks[id] = new Truck(id);
                }
            }
            return _trucks;
        }
    }

    public static int getCurrentTruckID() {
        return currentTruckID.value;
    }

    public static void setCurrentTruckID(int id) {
        currentTruckID.value = id;
    }

    public static int getTruckPreuse() {
        return truckPreuse;
    }

    public static void setTruckPreuse(int id) {
        truckPreuse = id;
    }

    public class Truck {
        public int id;
        GameBooleanPreference bought;

        public Truck(int id) {
            this.id = id;
            bought = new GameBooleanPreference("truck_" + id + "_bought", false);
        }

        /// <summary>
        /// The prefab's name.
        /// </summary>
        public string title {
            get {
                TruckController prefab = TruckPrefab.getTruck(id);
                return prefab != null ? prefab.name : string.Empty;
            }
        }

        public bool isHadBought() {
            return id == 0 || bought.value;
        }

        public void buy() {
            bought.value = true;
        }

        public void makePreUseNextLevel() {
            setTruckPreuse(id);
        }

        /// <summary>
        /// The sprite of the prefab's first SpriteRenderer, or null.
        /// </summary>
        public Sprite getImage() {
            TruckController prefab = TruckPrefab.getTruck(id);
            if (prefab == null) {
                return null;
            }
            SpriteRenderer[] renderers = prefab.GetComponentsInChildren<SpriteRenderer>(true);
            return renderers.Length > 0 ? renderers[0].sprite : null;
        }
    }
}
