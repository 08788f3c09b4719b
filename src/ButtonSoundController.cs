/*
 * On first access to i, creates one persistent sound player from a Resources prefab. Its
 * AudioSource is registered with SoundManager on Start, and each playSound call plays the clip as
 * a one-shot.
 */
using UnityEngine;

public class ButtonSoundController : MonoBehaviour
{
    private static ButtonSoundController _i;

    public AudioSource audioSource;
    public AudioClip sound;

    public static ButtonSoundController i
    {
        get
        {
            if (_i == null)
            {
                _i = Instantiate(Resources.Load<ButtonSoundController>("Button Sound Controller"), null);
                DontDestroyOnLoad(_i.gameObject);
            }
            return _i;
        }
    }
    
    // Start is called before the first frame update
    void Start()
    {
        SoundManager.addSound(audioSource);
    }

    public void playSound()
    {
        audioSource.PlayOneShot(sound);
    }
}
