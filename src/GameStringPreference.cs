/*
 * Stores one string under a PlayerPrefs key. When the key is absent, a read returns the default
 * passed to the constructor. The value property routes through getValue and setValue, and each
 * write is saved at once.
 */
using UnityEngine;

public class GameStringPreference{

        string key;
        string defaultValue;

        public string value {
            get {
                 return getValue();
            }
            set {
                setValue(value);
            }
        }

        public GameStringPreference(string key,string defaultValue = null){
            this.key = key;
            this.defaultValue = defaultValue;
        }

        public string getValue(){
            return PlayerPrefs.GetString(key,defaultValue);
        }

        public void setValue(string value){
            PlayerPrefs.SetString(key,value);
            PlayerPrefs.Save();
        }

}
