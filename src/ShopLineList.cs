/*
 * Keeps the shop's line styles: which ones are bought, which one is selected, and which one is
 * lent for the next level. The lines array is built on first use, with one Line per prefab in
 * Resources/Lines. Each Line keeps its bought flag in a saved preference under "line_" + id +
 * "_bought".
 */
using UnityEngine;

/// <summary>
/// The line styles, one per prefab in Resources/Lines (index = id). Line 0 is always owned.
/// </summary>
public static class ShopLineList {
    static Line[] _lines;
    static GameIntegerPreference currentLineID = new GameIntegerPreference("currentLineID", 0);
    // The style lent for the next level only; -1 is none. Not saved.
    static int linePreuse = -1;

    public static Line[] lines {
        get {
            if (_lines == null) {
                // The prefabs are counted only on first access, so the count stays fixed for the
                // rest of the run.
                int count = Resources.LoadAll<MultipleLineDrawController>("Lines").Length;
                _lines = new Line[count];
                for (int id = 0; id < count; id++) {
                    _lines[id] = new Line(id);
                }
            }
            return _lines;
        }
    }

    public static int getCurrentLineID() {
        return currentLineID.value;
    }

    public static void setCurrentLineID(int id) {
        currentLineID.value = id;
    }

    public static int getLinePreuse() {
        return linePreuse;
    }

    public static void setLinePreuse(int id) {
        linePreuse = id;
    }

    public class Line {
        public int id;
        GameBooleanPreference bought;

        public Line(int id) {
            this.id = id;
            bought = new GameBooleanPreference("line_" + id + "_bought", false);
        }

        public bool isHadBought() {
            return id == 0 || bought.value;
        }

        public void buy() {
            bought.value = true;
        }

        public void makePreUseNextLevel() {
            setLinePreuse(id);
        }
    }
}
