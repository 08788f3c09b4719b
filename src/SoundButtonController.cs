/*
 * Keeps a toggle button in step with the sound setting. Start and each setSoundOn call fire
 * buttonOn or buttonOff to match SoundManager, and setSoundOn first plays a sound.
 */
using UnityEngine;
using UnityEngine.Events;

public class SoundButtonController : MonoBehaviour
{
    public UnityEvent buttonOn,buttonOff;

    void Start(){
        UpdateValue();
    }

    public void setSoundOn(bool on){
        ButtonSoundController.i.playSound();
        SoundManager.setSoundOn(on);
        UpdateValue();
    }

    public void UpdateValue(){
        if(SoundManager.isSoundOn()){
            buttonOn.Invoke();
        }else{
            buttonOff.Invoke();
        }
    }
}
