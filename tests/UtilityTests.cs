/*
 * Checks game utilities that no scene exercises by calling them directly, plus the triangulator's
 * output. Every test passes a static body to Sandbox.Run, so statics and the saved-data folder
 * start fresh. Most bodies drive time with Engine.RunFrames and then inspect objects or callbacks.
 * The touch test builds a scene of routers and draggable blocks, feeds pointer input, and checks
 * where each block ends up.
 */
using System.IO;
using System.Linq;
using System.Text;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The public utilities no scene uses, called directly, and the triangulator's rules.</summary>
public class UtilityTests
{
    /// <summary>
    /// Builds a minimal PCM WAV in memory: a 44-byte RIFF header for one 16-bit channel at the
    /// given rate, followed by silent samples.
    /// </summary>
    static byte[] Wav(int samples, int rate)
    {
        MemoryStream s = new MemoryStream();
        BinaryWriter w = new BinaryWriter(s);
        w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + samples * 2); w.Write(Encoding.ASCII.GetBytes("WAVE"));
        w.Write(Encoding.ASCII.GetBytes("fmt ")); w.Write(16); w.Write((short)1); w.Write((short)1);
        w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
        w.Write(Encoding.ASCII.GetBytes("data")); w.Write(samples * 2); w.Write(new byte[samples * 2]);
        return s.ToArray();
    }

    [Fact] public void LoadAudioReadsAWavFileAndGivesNullForOtherData() => Sandbox.Run(LoadAudioBody);
    static void LoadAudioBody()
    {
        string wav = Path.Combine(Application.persistentDataPath, "tone.wav"), text = Path.Combine(Application.persistentDataPath, "note.txt");
        // 22050 samples at 44100 Hz is 0.5 seconds, which is the length asserted below.
        File.WriteAllBytes(wav, Wav(22050, 44100));
        File.WriteAllText(text, "not audio");
        // note starts non-null, so the null assertion proves the callback actually delivered null
        // for the text file.
        AudioClip tone = null, note = new AudioClip();
        StorageAudio.loadAudio(wav, clip => tone = clip);
        StorageAudio.loadAudio(text, clip => note = clip);
        Engine.RunFrames(2);
        Assert.Equal(0.5f, tone.length, 3);
        Assert.Equal(1, tone.channels);
        Assert.Null(note);
        // No loader object of this name may remain once both loads are done.
        Assert.Null(GameObject.Find("Storage Audio Loader"));
    }

    [Fact] public void SequenceActionRunsQueuedActionsOnTheNextInstanceCall() => Sandbox.Run(SequenceBody);
    static void SequenceBody()
    {
        int runs = 0;
        // The inner action is queued while the queue is already running, which is the case the
        // later assertions follow.
        SequenceAction.addAction(() => { runs++; SequenceAction.addAction(() => runs += 10); });
        Engine.RunFrames(1);
        Assert.Equal(0, runs);                                   // nothing runs them yet
        new GameObject("Sequence").AddComponent<SequenceAction>();
        Assert.Equal(1, runs);                                   // Awake ran the queue
        Engine.RunFrames(1);
        Assert.Equal(11, runs);                                  // the one queued while running waited
        // Once the queue is empty, further frames add nothing.
        Engine.RunFrames(2);
        Assert.Equal(11, runs);
    }

    [Fact] public void CopyVariableFollowsDottedFieldPaths() => Sandbox.Run(CopyVariableBody);
    static void CopyVariableBody()
    {
        ConstantForceAll2D from = new GameObject("From").AddComponent<ConstantForceAll2D>(), to = new GameObject("To").AddComponent<ConstantForceAll2D>();
        from.relativeForce = new Vector2(3, 4);
        ComponentFieldClone.CloneFieldInfo pair = new ComponentFieldClone.CloneFieldInfo { from = from, to = to };
        // Each path starts at a field of the CloneFieldInfo (from or to) and then walks into the
        // component's fields.
        ComponentFieldClone.copyVariable(pair, "from.relativeForce", pair, "to.relativeForce");
        Assert.Equal(new Vector2(3, 4), to.relativeForce);
        // Copies y (4) into x, so (3, 4) becomes (4, 4), which shows a struct field can be written
        // through the path.
        ComponentFieldClone.copyVariable(pair, "from.relativeForce.y", pair, "to.relativeForce.x");   // into a struct's field
        Assert.Equal(new Vector2(4, 4), to.relativeForce);
    }

    [Fact] public void OrderPreferenceReportsAnOrderNotYetRenewed() => Sandbox.Run(OrderBody);
    static void OrderBody()
    {
        string order = "1,2,3";
        // The lambda reads order when called, so the change below is seen without building a new
        // preference.
        OrderPreference preference = new OrderPreference(() => order, "shop_order");
        // Before any Renew, the current order counts as new.
        Assert.True(preference.hasNew());
        preference.Renew();
        Assert.False(preference.hasNew());
        order = "3,1,2";
        Assert.True(preference.hasNew());
    }

    [Fact] public void SecondsToStringShowsMinutesOrHours() => Sandbox.Run(SecondsToStringBody);
    static void SecondsToStringBody()
    {
        // 605 s is 10 min 5 s, and 3725 s is 1 h 2 min 5 s. 90000 s shows hours are not wrapped
        // into days.
        Assert.Equal("00:59", CountdownController.secondsToString(59));
        Assert.Equal("10:05", CountdownController.secondsToString(605));
        Assert.Equal("01:02:05", CountdownController.secondsToString(3725));
        Assert.Equal("25:00:00", CountdownController.secondsToString(90000));
    }

    [Fact] public void AnimatorPlayStateCompletedNotifiesAndRemovesOnlyItself() => Sandbox.Run(AnimatorBody);
    static void AnimatorBody()
    {
        GameObject go = new GameObject("Animated");
        // The Animator is there so the last assertion can show that only the play state removes
        // itself.
        go.AddComponent<Animator>();
        AnimatorPlayState state = go.AddComponent<AnimatorPlayState>();
        bool completed = false;
        state.onCompleted.AddListener(() => completed = true);
        state.Completed();
        Engine.RunFrames(1);
        Assert.True(completed);
        Assert.Null(go.GetComponent<AnimatorPlayState>());
        Assert.NotNull(go.GetComponent<Animator>());
    }

    /// <summary>
    /// Signed triangle area as half the 2D cross product; for example (0,0), (1,0), (0,1) gives
    /// 0.5, and the reverse order gives -0.5.
    /// </summary>
    static float Area(Vector2 a, Vector2 b, Vector2 c) { return ((b.x - a.x) * (c.y - a.y) - (c.x - a.x) * (b.y - a.y)) / 2; }

    [Fact] public void TheTriangulatorCoversSquaresAndConcaveOutlinesAndSkipsLessThanThreePoints() => Sandbox.Run(TriangulatorBody);
    static void TriangulatorBody()
    {
        Vector2[] square = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
        // Four corners give two triangles, or six indices, whichever way the outline winds.
        Assert.Equal(6, new Triangulator(square).Triangulate().Length);
        Assert.Equal(6, new Triangulator(square.Reverse().ToArray()).Triangulate().Length);

        // Shoelace sum 0 + 16 - 4 + 8 + 0 = 20, halved gives 10.
        Vector2[] notch = { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 4), new Vector2(2, 1), new Vector2(0, 4) };   // area 10
        int[] t = new Triangulator(notch).Triangulate();
        // Five points give three triangles, or nine indices.
        Assert.Equal(9, t.Length);
        float covered = 0;
        // Absolute areas are summed so that triangle winding does not matter; the total must match
        // the outline's 10.
        for (int i = 0; i < t.Length; i += 3) covered += Mathf.Abs(Area(notch[t[i]], notch[t[i + 1]], notch[t[i + 2]]));
        Assert.Equal(10, covered, 3);

        Assert.Empty(new Triangulator(new[] { new Vector2(0, 0), new Vector2(1, 0) }).Triangulate());
    }

    [Fact] public void TouchRoutersHandTheFingerToTheTopMatchingDraggable() => Sandbox.Run(RoutersBody);
    static void RoutersBody()
    {
        Engine.RegisterScene("Drag", () =>
        {
            new GameObject("Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
            new GameObject("Router").AddComponent<MultipleObjectTouchBehaviour>().touchTag = "a";
            new GameObject("Fixed Router").AddComponent<MultipleObjectTouchFixedUpdateBehaviour>().touchTag = "b";
            new GameObject("Late Router").AddComponent<MultipleObjectTouchLateUpdateBehaviour>().touchTag = "c";
            // One that takes a press only while the event system reports a pointer down on its surface.
            GameObject surface = Build.Ui("Trigger Router", Build.Canvas("Canvas"), 0, 0, 1080, 1920).gameObject;
            surface.AddComponent<Image>();
            MultipleObjectTouchBehaviour triggered = surface.AddComponent<MultipleObjectTouchBehaviour>();
            triggered.touchTag = "d";
            triggered.useEventTrigger = true;
            foreach (string name in new[] { "a", "a top", "b", "c", "d" })
            {
                GameObject block = new GameObject(name);
                // The "a" blocks sit at x = -3, "b" at 0, and "c" and "d" together at 3.
                block.transform.position = new Vector3(name[0] == 'a' ? -3 : name == "b" ? 0 : 3, 0, 0);
                block.AddComponent<BoxCollider2D>();
                SingleObjectDrag drag = block.AddComponent<SingleObjectDrag>();
                // The first letter of each name is the tag that matches one router, so "a top" is
                // served by the "a" router.
                drag.parentTag = name.Substring(0, 1);
                drag.order = name == "a top" ? 1 : 0;
            }
        });
        Engine.LoadSceneNow("Drag");
        Engine.RunFrames(2);
        foreach (float x in new[] { -3f, 0f, 3f })
        {
            // Presses at screen x 540 + 100·x over each block column, drags up 100 pixels, then
            // releases, one frame per step.
            Vector2 from = new Vector2(540 + 100 * x, 960);
            Input.SetPointer(from, true);
            Engine.RunFrames(1);
            Input.SetPointer(from + new Vector2(0, 100), true);
            Engine.RunFrames(1);
            Input.SetPointer(from + new Vector2(0, 100), false);
            Engine.RunFrames(1);
        }
        // The higher order of two matching draggables takes the finger; each router serves its own tag.
        Assert.True(new Vector3(-3, 1, 0) == GameObject.Find("a top").transform.position);
        // "a" stays in place because "a top", with order 1, took the finger.
        Assert.True(new Vector3(-3, 0, 0) == GameObject.Find("a").transform.position);
        Assert.True(new Vector3(0, 1, 0) == GameObject.Find("b").transform.position);
        Assert.True(new Vector3(3, 1, 0) == GameObject.Find("c").transform.position);
        // "c" and "d" both moved in the same pass, since separate routers with different tags
        // handle them.
        Assert.True(new Vector3(3, 1, 0) == GameObject.Find("d").transform.position);

        // With fixed steps longer than a frame, the fixed-step router still sees a press and a release
        // that fall in frames with no step.
        Time.fixedDeltaTime = 0.06f;
        // The controller is kept so the test can check afterwards that no touch is left open.
        MultipleTouchController fixedTouches = GameObject.Find("Fixed Router").GetComponent<MultipleObjectTouchFixedUpdateBehaviour>().multiTouchController;
        // Press at y 1060 over "b", which now sits at world y 1, then drag to 860, which the test
        // expects to be world y -1.
        Input.SetPointer(new Vector2(540, 1060), true);
        Engine.RunFrames(3);
        Input.SetPointer(new Vector2(540, 860), true);
        Engine.RunFrames(3);
        Input.SetPointer(new Vector2(540, 860), false);
        Engine.RunFrames(3);
        Assert.True(new Vector3(0, -1, 0) == GameObject.Find("b").transform.position);
        Assert.Empty(fixedTouches.touches);
    }
}
