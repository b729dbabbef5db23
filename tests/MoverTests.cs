/*
 * Tests movement and effect components: a curve-driven mover, tweened platforms, a collectible
 * flying toward a screen corner, pushable boxes, local vibration, a camera aberration punch and
 * mask materials. Receiver logs the name of each object whose Arrived method runs into the static
 * s_Calls, and Platform clears that list before each setup. Most tests step the engine with fixed
 * deltas, so expected values follow from elapsed time.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class Receiver : MonoBehaviour
{
    /// <summary>
    /// Static, so every Receiver appends to one shared list, and a single assertion can check the
    /// order across objects.
    /// </summary>
    public static List<string> s_Calls = new List<string>();

    void Arrived()
    {
        s_Calls.Add(name);
    }
}

public class MoverTests : Scene
{
    [Fact]
    public void MoveByCurveFollowsItsCurveUntilCompleted()
    {
        // Every expected position lies on the line from the offset (1,0) along the normalized axis
        // (0.6,0.8): for example (3.4,3.2) = (1,0) + 4·(0.6,0.8) and (4.6,4.8) = (1,0) +
        // 6·(0.6,0.8).
        MoveByCurve mover = Make<MoveByCurve>("Bat", m =>
        {
            SetField(m, "m_Curve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(2f, 4f)));
            m.m_Axis = new Vector2(3f, 4f);
            m.m_Multiplier = 2f;
            m.m_Offset = new Vector2(1f, 0f);
            m.m_AnimDuration = 2f;
            m.m_TimerStart = 0.5f;
        });
        Near(new Vector3(3.4f, 3.2f), mover.transform.localPosition);
        Frames(2, 1f);
        Near(new Vector3(4.6f, 4.8f), mover.transform.localPosition);
        // After Complete, further frames leave the mover at its offset (1,0); Play starts it
        // again.
        mover.Complete();
        Frames(2, 1f);
        Near(new Vector3(1f, 0f), mover.transform.localPosition);
        mover.Play();
        Frames(2, 1f);
        Near(new Vector3(5.8f, 6.4f), mover.transform.localPosition);
        mover.Play(1);
        Frames(4, 1f);
        Near(new Vector3(4.6f, 4.8f), mover.transform.localPosition);
    }

    /// <summary>
    /// Builds a platform that moves 4 units along x over 1 s with a linear ease and calls Arrived
    /// on Door when done; the Hinge child shows that the call also reaches children.
    /// </summary>
    MoveOverTime Platform(bool start, float delay, bool loop)
    {
        Receiver.s_Calls.Clear();
        GameObject target = new GameObject("Door", typeof(Receiver));
        new GameObject("Hinge", typeof(Receiver)).transform.parent = target.transform;
        return Make<MoveOverTime>("Platform", m =>
        {
            m.m_Time = 1f;
            m.m_FinalDistance = 4f;
            m.m_EaseType = Ease.Linear;
            m.m_StartImmediately = start;
            m.m_StartDelay = delay;
            m.m_IsLooping = loop;
            m.m_MoveAxes._x = true;
            m.m_OnCompleteCallback.m_Target = target;
            m.m_OnCompleteCallback.m_Function = "Arrived";
        });
    }

    [Fact]
    public void MoveOverTimeMovesThenCallsTheTargetAndItsChildren()
    {
        // After 22 frames (1.1 s) the move has finished at x=4, and Arrived has run on Door and
        // then on Hinge.
        MoveOverTime mover = Platform(true, 0f, false);
        Frames(10, 0.05f);
        Assert.Equal(3f, mover.transform.position.x, 3);
        Frames(12, 0.05f);
        Assert.Equal(new Vector3(4f, 0f), mover.transform.position);
        Assert.Equal(new[] { "Door", "Hinge" }, Receiver.s_Calls);
    }

    [Fact]
    public void MoveOverTimeWaitsLoopsAndRewinds()
    {
        // The 0.5 s start delay keeps the platform at 0 for the first 10 frames; by 2 s in total
        // it has reached 4.
        MoveOverTime delayed = Platform(true, 0.5f, false);
        Frames(10, 0.05f);
        Assert.Equal(0f, delayed.transform.position.x);
        Frames(30, 0.05f);
        Assert.Equal(4f, delayed.transform.position.x);

        // A platform that doesn't start immediately stays at 0 until Play(true); the completion
        // callback still runs while it loops.
        MoveOverTime looping = Platform(false, 0f, true);
        Frames(5, 0.05f);
        Assert.Equal(0f, looping.transform.position.x);
        looping.Play(true);
        Frames(25, 0.05f);
        Assert.Equal(1.75f, looping.transform.position.x, 3);
        Assert.Equal(new[] { "Door", "Hinge" }, Receiver.s_Calls);
        // Toggle pauses the platform, so its position stays the same; Rewind with no argument
        // jumps straight to 0.
        looping.Toggle();
        Frames(5, 0.05f);
        Assert.Equal(1.75f, looping.transform.position.x, 3);
        looping.Rewind();
        Assert.Equal(0f, looping.transform.position.x);
        looping.Play(true);
        Frames(10, 0.05f);
        // Rewind(true) is expected to move back over time rather than jump: after 5 frames x is
        // 4·(1-0.75²) = 1.75, and after 15 frames it is at 0.
        looping.Rewind(true);
        Frames(5, 0.05f);
        Assert.Equal(4f * (1f - 0.75f * 0.75f), looping.transform.position.x, 3);
        Frames(10, 0.05f);
        Assert.Equal(0f, looping.transform.position.x);
    }

    [Fact]
    public void CollectedItemFliesToTheCornerThenDespawns()
    {
        // The camera is at x=100 and the item starts there; the loop runs until the item
        // deactivates or 100 frames pass, tracking how close it gets to the point the test expects
        // it to head for.
        new GameObject("Main Camera", typeof(Camera)).transform.position = new Vector3(100f, 0f, -10f);
        Make<SoundManager>("Sound", s => s.m_Clips = new List<AudioClip> { new AudioClip { name = "Collection_Trail" } });
        MoveToCamPos item = Make<MoveToCamPos>("Gem", m =>
        {
            m.m_RB = m.GetComponent<Rigidbody2D>();
            m.m_RightOffset = 20f;
            m.m_TopOffset = 1f;
            m.m_Speed = 60f;
            m.m_InitialForce = 10f;
            m.transform.position = new Vector3(100f, 0f);
        }, typeof(Rigidbody2D), typeof(TrailRenderer));
        float nearest = float.MaxValue;
        for (int i = 0; i < 100 && item.gameObject.activeSelf; i++)
        {
            Frames(1);
            nearest = System.Math.Min(nearest, (Utils.Vector3to2(item.transform.position) - new Vector2(269.5f, 4f)).magnitude);
        }
        // When it despawns, the item is expected to be back at its start (100,0) with the trail
        // time cleared.
        Assert.False(item.gameObject.activeSelf);
        Assert.True(nearest < 14.2f);
        Assert.Equal(new Vector3(100f, 0f), item.transform.position);
        Assert.Equal(0f, item.GetComponent<TrailRenderer>().time);
    }

    [Fact]
    public void PushableTakesThePushersVelocity()
    {
        // The pusher starts on the default layer, which the default m_PushedBy mask doesn't
        // include, so the box doesn't move; once the mask and layer are both 8, the box takes the
        // pusher's (2,0) velocity.
        Pushable box = Make<Pushable>("Box", null, typeof(Rigidbody2D), typeof(BoxCollider2D));
        GameObject pusher = new GameObject("Player", typeof(Rigidbody2D), typeof(BoxCollider2D));
        pusher.transform.position = new Vector3(-1f, 0f);
        pusher.GetComponent<Rigidbody2D>().velocity = new Vector2(2f, 0f);
        Frames(1);
        Assert.Equal(Vector2.zero, box.GetComponent<Rigidbody2D>().velocity);
        box.m_PushedBy = 1 << 8;
        pusher.layer = 8;
        Frames(1);
        Assert.Equal(new Vector2(2f, 0f), box.GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void VibrationIsBroadcastOnlyOnTheLevelWhileActive()
    {
        // The FollowCam level bounds span x 0 to 100, and the listener gets x, amplitude and
        // duration.
        GameObject rig = new GameObject("Rig", typeof(FollowCam));
        rig.GetComponent<FollowCam>().m_LevelBounds = new Rect(0f, 0f, 100f, 50f);
        new GameObject("Main Camera", typeof(Camera)).transform.parent = rig.transform;
        var heard = new List<string>();
        System.Action<float, float, float> listener = (x, a, d) => heard.Add(x + " " + a + " " + d);
        Messenger<float, float, float>.AddListener("VibrateParams", listener);
        LocalVibrate rumble = Make<LocalVibrate>("Rock", v =>
        {
            v.m_PlayOnEnable = true;
            v.m_Amplitude = 0.5f;
            v.m_Duration = 2f;
            v.transform.position = new Vector3(10f, 5f);
        });
        // At x=200 the rock is outside the bounds, and while inactive it is silent; only
        // play-on-enable at x=10 and at x=20 is expected to broadcast.
        rumble.transform.position = new Vector3(200f, 5f);
        rumble.PlayVibrate();
        rumble.transform.position = new Vector3(20f, 5f);
        rumble.gameObject.SetActive(false);
        rumble.PlayVibrate();
        rumble.gameObject.SetActive(true);
        Messenger<float, float, float>.RemoveListener("VibrateParams", listener);
        Assert.Equal(new[] { "10 0.5 2", "20 0.5 2" }, heard);
    }

    [Fact]
    public void PunchAndStretchComeBackToRest()
    {
        // Punch jumps the aberration to 2.5, and within four 0.05 s frames it settles back to 0.2.
        PunchAberation punch = Make<PunchAberation>("Camera", p => p.m_PunchTo = 1f, typeof(VignetteAndChromaticAberration));
        VignetteAndChromaticAberration effect = punch.GetComponent<VignetteAndChromaticAberration>();
        Screen.height = 1440;
        punch.Punch();
        Assert.Equal(2.5f, effect.chromaticAberration);
        Frames(4, 0.05f);
        Assert.Equal(0.2f, effect.chromaticAberration, 4);

        // After StretchTo(2, 0.1, 0.5) with the screen height changed to 720, the aberration reads
        // 5 after 0.2 s and returns to 0.2 later; Reset right after a Punch restores 0.2 at once.
        punch.StretchTo(2f, 0.1f, 0.5f);
        Screen.height = 720;
        Frames(4, 0.05f);
        Assert.Equal(5f, effect.chromaticAberration, 4);
        Frames(12, 0.05f);
        Assert.Equal(0.2f, effect.chromaticAberration, 4);
        punch.Punch();
        punch.Reset();
        Assert.Equal(0.2f, effect.chromaticAberration);
    }

    [Fact]
    public void EachMaskLinkSetsItsOwnMaterial()
    {
        // Front and Back set the private m_Layer before activation, and Early sets Layer before
        // its first frame; Back's change after a frame must not touch the other renderers'
        // materials.
        MaskLink front = Make<MaskLink>("Front", m => SetField(m, "m_Layer", 2), typeof(SpriteRenderer));
        MaskLink back = Make<MaskLink>("Back", m => SetField(m, "m_Layer", 3), typeof(SpriteRenderer));
        MaskLink early = Make<MaskLink>("Early", null, typeof(SpriteRenderer));
        early.Layer = 4;
        Frames(1);
        back.Layer = 5;
        Assert.Equal(2, front.GetComponent<SpriteRenderer>().material.GetInt("_Layer"));
        Assert.Equal(5, back.GetComponent<SpriteRenderer>().material.GetInt("_Layer"));
        Assert.Equal(4, early.GetComponent<SpriteRenderer>().material.GetInt("_Layer"));
    }
}
