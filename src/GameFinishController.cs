/*
 * Ends a round once, as either complete or failed: counter completion or a direct call schedules
 * the matching handler after an optional delay, and the first handler to run sets a shared flag
 * that makes later ones return early.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameFinishController : MonoBehaviour
{
    public GameCounterController completeCounter;
    public Transform gameCompletePanel;
    public GameFailPanelInterface gameFailPanel;

    private bool gameEnded = false;
    
    public static GameFinishController i;
    public UnityEvent onGameCompleted;
    public UnityEvent onGameFailed;

    void Awake()
    {
        i = this;

        completeCounter.onCounterComplete.AddListener(() => {
            gameComplete();
        });
    }

    public void counterStart()
    {
        if(completeCounter != null)
        {
            completeCounter.StartCount();
        }
    }

    public void counterStop()
    {
        if (completeCounter != null)
        {
            completeCounter.StopCount();
        }
    }

    public void gameFailed(string descriptionText, float delay = 0)
    {
        // The flag is checked when the delayed call runs, not now; failing with delay 2 and then
        // completing with delay 0 ends the game as complete.
        StartCoroutine(FuncGO.delayCoroutine(()=> { _showGameFailed(descriptionText); }, delay));
    }

    public void gameComplete(float delay = 0)
    {
        StartCoroutine(FuncGO.delayCoroutine(()=> { _showGameComplete(); }, delay));
    }

    public void _showGameFailed(string descriptionText)
    {
        if (gameEnded)
        {
            return;
        }
        // Set before the listeners run, so a listener that ends the game again is ignored.
        gameEnded = true;

        onGameFailed.Invoke();

        gameFailPanel.show(descriptionText);
    }

    public void _showGameComplete()
    {
        if (gameEnded)
        {
            return;
        }
        gameEnded = true;

        onGameCompleted.Invoke();

        gameCompletePanel.gameObject.SetActive(true);
    }
}
