/*
 * Copies public field values named by dotted paths from one component to another in Awake, then
 * removes itself. copyVariable reads the source path field by field. It then walks the target path
 * keeping each holder, sets the last field and writes struct copies back up.
 */
using System.Reflection;
using UnityEngine;

public class ComponentFieldClone : MonoBehaviour {
    public CloneFieldInfo[] clonesInfo;

    [System.Serializable]
    public class Strings {
        public string from;
        public string to;
    }

    [System.Serializable]
    public class CloneFieldInfo {
        public Component from;
        public Component to;
        public Strings[] variables;
    }

    void Awake () {
        foreach (CloneFieldInfo cloneInfo in this.clonesInfo){
            foreach (Strings variable in cloneInfo.variables) {
                string fromVariableName = variable.from;
                string toVariableName = variable.to;
                // An empty target path reuses the source path, so from "speed" with to "" copies
                // speed into speed.
                if (toVariableName.Length == 0){
                    toVariableName = fromVariableName;
                }
                copyVariable(cloneInfo.from, fromVariableName, cloneInfo.to, toVariableName);
            }
        }
        Destroy(this);
    }
    
   	public static void copyVariable (object _from, string fromVariableName, object _to, string toVariableName) {
        string[] fromParths = fromVariableName.Split('.');
        string[] toParths = toVariableName.Split('.');
        object fromValue = null;
        object _value = _from;
        for (int i = 0; i < fromParths.Length; i++) {
            // GetField by name finds only public fields; a name that matches none gives null, and
            // GetValue then throws.
            FieldInfo _fieldInfo = _value.GetType().GetField(fromParths[i]);

            _value = _fieldInfo.GetValue(_value);
            fromValue = _value;
        }

        FieldInfo toFieldInfo = null;
        object _fieldObject = _to;
        object[] toObjects = new object[toParths.Length];
        for (int i = 0; i < toParths.Length; i++) {
            // For target "offset.x" with offset a Vector2, toObjects holds the component and a
            // boxed copy of offset; x is set on the copy, and the copy is then assigned back to
            // offset.
            toObjects[i] = _fieldObject;
            toFieldInfo = _fieldObject.GetType().GetField(toParths[i]);
            if (i < toParths.Length - 1) {
                _fieldObject = toFieldInfo.GetValue(_fieldObject);
            }
        }

        toFieldInfo.SetValue(_fieldObject, fromValue);
        // A struct on the path is a boxed copy, so each one is set back into the object that holds it.
        for (int i = toParths.Length - 2; i >= 0 && toObjects[i + 1].GetType().IsValueType; i--) {
            toObjects[i].GetType().GetField(toParths[i]).SetValue(toObjects[i], toObjects[i + 1]);
        }
    }
}
