/*
 * Lets the hint button switch its Image to the hintOn sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintButtonController : MonoBehaviour
{
    public Sprite normal;
    public Sprite hintOn;
	// Use this for initialization
	void Start () {
	}

    public void setHintOn()
    {
        GetComponent<Image>().sprite = hintOn;
    }
}
