/*
 * Moves the object's local position along a fixed direction by the value of an AnimationCurve,
 * sampled each FixedUpdate. The curve can be looped a set number of times through Play, and
 * Complete snaps the object back to the curve's start value.
 */
using UnityEngine;

public class MoveByCurve : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve m_Curve;
    public float m_Multiplier;
    public Vector2 m_Axis;
    public Vector2 m_Offset;

    public bool m_PlayOnAwake = true;
    public float m_AnimDuration = 1.0f;

    public float m_TimerStart;

    private float m_Timer;
    private bool m_IsPlaying;
    private int m_Loops;
    private int m_LoopCounter;
    
    private float m_LastKeyTime;

    private void Awake()
    {
        if (m_PlayOnAwake)
        {
            m_IsPlaying = true;
        }
        // The curve needs at least one key. m_TimerStart is read as a fraction of the curve's
        // length: with the last key at 2 and m_TimerStart at 0.5, playback starts at curve time 1.
        m_LastKeyTime = m_Curve.keys[m_Curve.keys.Length - 1].time;
        m_TimerStart *= m_LastKeyTime;
    }

    private void OnEnable()
    {
        m_Timer = m_TimerStart;
        m_Axis.Normalize();
        // For example, axis (0,2) normalizes to (0,1); with a curve value of 0.5, a multiplier of
        // 4 and an offset of (1,0), the local position becomes (1,2).
        transform.localPosition = m_Axis * m_Curve.Evaluate(m_Timer) * m_Multiplier + m_Offset;
    }

    private void FixedUpdate()
    {
        if (m_IsPlaying)
        {
            // When m_Loops is zero this branch never runs, so the timer keeps growing past the
            // last key. When m_Loops is 2, the counter goes 0 to 1 and then 1 to 2, resetting the
            // timer each time, and the third time the end is reached, playback stops, giving three
            // passes in all.
            if (m_Timer >= m_LastKeyTime && m_Loops > 0)
            {
                if (m_LoopCounter < m_Loops)
                {
                    m_LoopCounter++;
                    m_Timer = 0.0f;
                }
                else
                {
                    m_IsPlaying = false;
                    m_Timer = 0.0f;
                    return;
                }
            }

            m_Axis.Normalize();
            transform.localPosition = m_Axis * m_Curve.Evaluate(m_Timer) * m_Multiplier + m_Offset;
            // One unit of curve time takes m_AnimDuration seconds.
            m_Timer += Time.deltaTime / m_AnimDuration;
        }
    }

    public void Complete()
    {
        m_Axis.Normalize();
        // The curve is sampled at time 0 regardless of m_TimerStart; m_Timer is left unchanged.
        transform.localPosition = m_Axis * m_Curve.Evaluate(0.0f) * m_Multiplier + m_Offset;
        m_IsPlaying = false;
    }

    public void Play(int loops = 0)
    {
        m_IsPlaying = true;
        // Passing zero keeps the earlier loop count and counter. The timer is not reset here
        // either.
        if (loops > 0)
        {
            m_LoopCounter = 0;
            m_Loops = loops;
        }
    }
}
