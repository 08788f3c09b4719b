/*
 * Hides this object the first time the line drawer reports that a line was created.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HintCloseOnTouch : MonoBehaviour
{

    void Start()
    {
        StartCoroutine(initHintClose());
    }

    private IEnumerator initHintClose()
    {
        // Waits until the end of the first frame before looking up the LineUpdater.
        yield return new WaitForEndOfFrame();
        LineUpdater lineDrawer = FindObjectOfType<LineUpdater>();
        if (lineDrawer != null)
        {
            // A placeholder is assigned first, so that the real lambda below can refer to its own
            // variable.
            UnityEngine.Events.UnityAction<LinePhysics2D> onLineInit = (LinePhysics2D line) => { };
            onLineInit = (LinePhysics2D line) =>
            {
                gameObject.SetActive(false);
                // The listener removes itself, so it runs only once.
                lineDrawer.onLineInit.RemoveListener(onLineInit);
            };
            lineDrawer.onLineInit.AddListener(onLineInit);
        }
    }

    private void hide()
    {
    }
}
