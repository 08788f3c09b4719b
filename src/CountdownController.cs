/*
 * Counts down from duration seconds, showing the remaining time in a Text as mm:ss, or hh:mm:ss
 * from one hour up, and fires onCountFinish when it reaches zero. Start seeds currentTime from
 * duration unless resetTime already set it. Update waits two frames, then subtracts scaled or
 * unscaled frame time, rewrites the text only when it changes, and on zero invokes the event and
 * removes this component.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CountdownController : MonoBehaviour
{
    public float duration;
    public Text text;
    [System.NonSerialized]
    public bool stop = false;
    public bool useTimeScale = true;

    public UnityEvent onCountFinish = new UnityEvent();

    /// <summary>
    /// NaN means "not yet set", so a resetTime call made before Start is kept instead of
    /// overwritten by duration.
    /// </summary>
    float currentTime = float.NaN;

    /// <summary>
    /// Number of initial frames Update skips before counting starts.
    /// </summary>
    private int jumpFrame = 2;


    void Awake()
    {
    }

    void Start()
    {
        if (text == null)
        {
            text = GetComponent<Text>();
        }
        if (float.IsNaN(currentTime))
        {
            currentTime = duration;
        }
        text.text = secondsToString(currentTime);
    }

    // Update is called once per frame
    void Update()
    {
        if (jumpFrame > 0)
        {
            jumpFrame--;
            return;
        }
        if (stop)
        {
            return;
        }

        currentTime -= useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime;
        string curtString = secondsToString(currentTime);
        // Skips the assignment while the displayed second is unchanged.
        if (!text.text.Equals(curtString))
        {
            text.text = curtString;
        }

        if (currentTime <= 0)
        {
            onCountFinish.Invoke();
            // Removes only this component, so the Text stays showing the final value.
            Destroy(this);
        }
    }

    public static string secondsToString(float time)
    {
        System.TimeSpan myTimeSpan = System.TimeSpan.FromSeconds(time);

        string sTime = string.Empty;
        // Example: 3725 seconds gives 01:02:05, 125 gives 02:05, and 90000 gives 25:00:00 because
        // days fold into hours.
        if (myTimeSpan.TotalHours >= 1)
        {
            sTime = string.Format("{0:D2}:{1:D2}:{2:D2}",
                                    myTimeSpan.Days * 24 + myTimeSpan.Hours,
                                    myTimeSpan.Minutes,
                                    myTimeSpan.Seconds);
        }
        else
        {
            sTime = string.Format("{0:D2}:{1:D2}",
                                    myTimeSpan.Minutes,
                                    myTimeSpan.Seconds);
        }
        return sTime;
    }

    public void resetTime(float latency = 0)
    {
        // Latency subtracts time already elapsed, and clearing stop resumes a paused countdown.
        currentTime = duration - latency;
        stop = false;
    }

    public void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }
}
