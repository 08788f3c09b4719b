/*
 * Gives a UI element a one-shot "Lurch" clip from Resources and turns pointer input into onTouched
 * and onClicked. When animateonEventTrigger is true, presses and clicks arrive through an
 * EventTrigger set up in Awake; otherwise Update polls the mouse and hit-tests the RectTransform.
 * Input is ignored until two Update calls have passed and onInitializeFinish has fired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonLurchController : MonoBehaviour {

    Animation anim;
    AnimationClip clip;
    public UnityEvent onInitializeFinish;
    public UnityEvent onClicked = new UnityEvent();
    public UnityEvent onTouched = new UnityEvent();
    public bool animateonEventTrigger = true;

    /// <summary>
    /// With 2, the first Update lowers it to 1 and the second lowers it to 0 and invokes
    /// onInitializeFinish; input is read from the third Update on.
    /// </summary>
    int initializeFrame = 2;
    void Awake () {
        
        clip = Resources.Load<AnimationClip>("Lurch");
        anim = GetComponent<Animation>();
        if (anim == null) {
            anim = gameObject.AddComponent<Animation>();
        }
        anim.AddClip(clip, clip.name);
        anim[clip.name].wrapMode = WrapMode.Once;
        // A high layer lets this clip take precedence over clips on lower layers of the same
        // Animation.
        anim[clip.name].layer = 100;

        if (animateonEventTrigger) {
            if (GetComponent<Image>() == null) {
                Image image = gameObject.AddComponent<Image>();
                // Being fully transparent, the image only gives UI raycasts a graphic to hit, so
                // the EventTrigger receives pointer events.
                image.color = new Color(1, 1, 1, 0);
            }
            EventTrigger eventTrigger = GetComponent<EventTrigger>();
            if (eventTrigger == null) {
                eventTrigger = gameObject.AddComponent<EventTrigger>();
            }
            EventTrigger.Entry entryPointerDown = new EventTrigger.Entry();
            entryPointerDown.eventID = EventTriggerType.PointerDown;
            entryPointerDown.callback.AddListener(onPointerDown);
            eventTrigger.triggers.Add(entryPointerDown);
            EventTrigger.Entry entryPointerClicked = new EventTrigger.Entry();
            entryPointerClicked.eventID = EventTriggerType.PointerClick;
            entryPointerClicked.callback.AddListener(onPointerClicked);
            eventTrigger.triggers.Add(entryPointerClicked);
        }
    }
    /// <summary>
    /// Play, Sample and Stop at time 0 apply the clip's first frame at once and leave the object
    /// posed there without running the clip.
    /// </summary>
    void OnEnable () {
        anim[clip.name].normalizedTime = 0;
        anim.Play(clip.name);
        anim.Sample();
        anim.Stop();
    }

    void OnDisable()
    {

    }
    void Update () {
        if (initializeFrame > 0) {
            initializeFrame--;
            if (initializeFrame <= 0) {
                onInitializeFinish.Invoke();
            }
            return;
        }


        if (!animateonEventTrigger){
            if(Input.GetMouseButtonDown(0)){
                RectTransform transform = this.GetComponent<RectTransform>();
                Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector2 minPos = transform.TransformPoint(transform.rect.min);
                Vector2 maxPos = transform.TransformPoint(transform.rect.max);

                // The comparisons with the world-space rect corners are strict, so a press exactly
                // on an edge counts as outside.
                if (mousePos.x > minPos.x && mousePos.x < maxPos.x && mousePos.y > minPos.y && mousePos.y < maxPos.y){
                    onPointerDown();
                    this.handon = true;
                } else {
					this.handon = false;
				}
            }
			if (Input.GetMouseButtonUp(0)){
                RectTransform transform = this.GetComponent<RectTransform>();

                Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector2 minPos = transform.TransformPoint(transform.rect.min);
                Vector2 maxPos = transform.TransformPoint(transform.rect.max);

				// Both press and release must be inside the rect; pressing outside and releasing
				// inside leaves handon false, so nothing fires.
				if ((mousePos.x > minPos.x && mousePos.x < maxPos.x && mousePos.y > minPos.y && mousePos.y < maxPos.y) && this.handon) {
					onPointerClicked();
                }
				this.handon = false;
			}
        }
    }

    void onPointerClicked (BaseEventData data = null) {
        onClicked.Invoke();
    }

    void onPointerDown (BaseEventData data = null) {
        // Presses are ignored while the component is disabled; clicks have no such check.
        if (!this.enabled) return;
        StopAllCoroutines();
        onTouched.Invoke();
    }

    /// <summary>
    /// With useTimeScale false, the clip advances by real time, so it runs even when Time.timeScale
    /// is 0, and onComplete runs a frame after the clip ends. With true, the clip is only started
    /// and onComplete is not called.
    /// </summary>
    public IEnumerator PlayAnimation(
        Animation animation,
        string clipName,      
        bool useTimeScale,              
        System.Action onComplete = null)
    {
        if (!useTimeScale) { 
            //base the running time based on the current real time.
            AnimationState _currState = animation[clipName];    
            bool isPlaying = true; 
            float _progressTime = 0; 
            float _timeAtLastFrame = 0; 
            float _timeAtCurrentFrame = 0; 
            float deltaTime = 0; 
            animation.Play (clipName); 
            _timeAtLastFrame = Time.realtimeSinceStartup;
            while(isPlaying){
                _timeAtCurrentFrame = Time.realtimeSinceStartup; 
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame; 
                _timeAtLastFrame = _timeAtCurrentFrame;
              _progressTime += deltaTime;
              // For example, with a 0.5 s clip and 0.2 s elapsed, normalizedTime is 0.4.
              _currState.normalizedTime  = _progressTime / _currState.length;
              // sample the animation at the current time so it can be displayed
              animation.Sample ();
              if(_progressTime >= _currState.length){
                //if the wrap mode was set to once, we want to exit the animation
                if(_currState.wrapMode != WrapMode.Loop){
                  //ends the loop
                  isPlaying = false;
                }
                else{
                  // A looping clip restarts from 0 here, so the coroutine keeps running until it
                  // is stopped and never reaches onComplete.
                  _progressTime = 0;
                }           
              }
              yield return new WaitForEndOfFrame();
            }
                yield return null;
                if (onComplete != null) {
                  onComplete();
                }
        }
        else
        {        
          
          //base current time on the animations progress, where time can be controlled using Time.timeScale for pausing or slowly down time for example
          animation.Play (clipName); 
        }
    }
    /// <summary>
    /// Set only by a polled press inside the rect, and cleared on every release.
    /// </summary>
    bool handon = false;
}
