/*
 * Keeps a toggle button in step with the music setting. Start and each setMusicOn call fire
 * buttonOn or buttonOff to match SoundManager's current music state.
 */
using UnityEngine;
using UnityEngine.Events;

public class MusicButtonController : MonoBehaviour
{
    public UnityEvent buttonOn,buttonOff;

    void Start(){
        UpdateValue();
    }

    public void setMusicOn(bool on){
        SoundManager.setMusicOn(on);
        UpdateValue();
    }

    public void UpdateValue(){
        if(SoundManager.isMusicOn()){
            buttonOn.Invoke();
        }else{
            buttonOff.Invoke();
        }
    }
}
