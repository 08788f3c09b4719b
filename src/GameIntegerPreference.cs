/*
 * Stores one integer under a PlayerPrefs key, with a fallback default for when the key is absent.
 * Nothing is cached, so each access queries PlayerPrefs, and each write calls Save at once.
 */
using UnityEngine;

public class GameIntegerPreference{

        string key;
        int defaultValue;

        public int value {
            get {
                 return getValue();
            }
            set {
                setValue(value);
            }
        }

        public GameIntegerPreference(string key,int defaultValue = 0){
            this.key = key;
            this.defaultValue = defaultValue;
        }

        public int getValue(){
            return PlayerPrefs.GetInt(key,defaultValue);
        }

        public void setValue(int value){
            PlayerPrefs.SetInt(key,value);
            PlayerPrefs.Save();
        }

}
