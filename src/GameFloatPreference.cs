/*
 * Stores one float under a PlayerPrefs key, with a fallback default for when the key is absent.
 * The value property reads through getValue and writes through setValue, which saves after every
 * write.
 */
using UnityEngine;

public class GameFloatPreference{

        string key;
        float defaultValue;

        public float value {
            get {
                 return getValue();
            }
            set {
                setValue(value);
            }
        }

        public GameFloatPreference(string key,float defaultValue = 0){
            this.key = key;
            this.defaultValue = defaultValue;
        }

        public float getValue(){
            return PlayerPrefs.GetFloat(key,defaultValue);
        }

        public void setValue(float value){
            PlayerPrefs.SetFloat(key,value);
            PlayerPrefs.Save();
        }

}
