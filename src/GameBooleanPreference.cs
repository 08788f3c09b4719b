/*
 * Stores one boolean under a PlayerPrefs key as the integer 1 or 0. Nothing is cached, so each
 * read queries PlayerPrefs, and each write saves at once. Any stored integer other than 1 reads as
 * false.
 */
using UnityEngine;

public class GameBooleanPreference{

        string key;
        bool defaultValue;

        public bool value {
            get {
                 return getValue();
            }
            set {
                setValue(value);
            }
        }

        public GameBooleanPreference(string key,bool defaultValue = false){
            this.key = key;
            this.defaultValue = defaultValue;
        }

        public bool getValue(){
            return PlayerPrefs.GetInt(key,defaultValue ? 1 : 0) == 1;
        }

        public void setValue(bool value){
            PlayerPrefs.SetInt(key,value ? 1 : 0);
            PlayerPrefs.Save();
        }

}
