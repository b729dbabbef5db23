/*
 * Moves an object by a fixed distance along chosen axes using one DOTween sequence built in Start.
 * The sequence can optionally loop and can end by broadcasting a named message to a target object.
 * Play, Toggle and Rewind then control that same sequence.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class MoveOverTime : MonoBehaviour
{
    public float m_Time;
    public float m_FinalDistance;
    public Ease m_EaseType;
    public bool m_StartImmediately = false;
    public float m_StartDelay = 0;
    public bool m_IsLooping;
    public MoveAxes m_MoveAxes;
    public OnCompleteCallback m_OnCompleteCallback;

    private Sequence m_Sequence;

    void Start()
    {
        var pos = transform.position;

        // Recycling with auto-kill turned off keeps the sequence alive after it completes, so it
        // can be replayed or rewound. When m_IsLooping is set, the loop count is -1, which DOTween
        // treats as infinite.
        m_Sequence = DOTween.Sequence().SetRecyclable(true).SetAutoKill(false).SetEase(m_EaseType).SetLoops(m_IsLooping ? -1 : 0);
        // The target is taken from transform.position offset on the flagged axes. For example, pos
        // (2,3,0) with distance 5 and only _y set gives (2,8,0).
        m_Sequence.Append(transform.DOLocalMove(new Vector3(m_MoveAxes._x ? pos.x + m_FinalDistance : pos.x,
                                                            m_MoveAxes._y ? pos.y + m_FinalDistance : pos.y, 
                                                            m_MoveAxes._z ? pos.z + m_FinalDistance : pos.z), m_Time));

        if (m_OnCompleteCallback != null && m_OnCompleteCallback.m_Target != null)
        {
            m_Sequence.AppendCallback(delegate()
            {
                // BroadcastMessage calls m_Function on the target and its children when the tween
                // step finishes.
                m_OnCompleteCallback.m_Target.BroadcastMessage(m_OnCompleteCallback.m_Function);
            });
        }

        // If not starting immediately, the sequence waits paused for Play. With a positive delay,
        // it is paused and then played by the coroutine. Otherwise it is left to run as created.
        if(!m_StartImmediately)
            m_Sequence.Pause();
        else if(m_StartDelay > 0)
        {
            m_Sequence.Pause();
            StartCoroutine(StartDelay(m_StartDelay));
        }
    }

    IEnumerator StartDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        Play(true);
    }

    public void Play(bool play)
    {
        // m_Sequence is created in Start, so this and the other controls rely on Start having run.
        if (play)
            m_Sequence.Play();
        else
            m_Sequence.Pause();
    }

    public void Toggle()
    {
        m_Sequence.TogglePause();
    }

    public void Rewind(bool smooth = false)
    {
        // SmoothRewind animates back to the start; Rewind(true) jumps there at once.
        if (smooth)
            m_Sequence.SmoothRewind();
        else
            m_Sequence.Rewind(true);
    }

    [Serializable]
    public class OnCompleteCallback
    {
        public GameObject m_Target;
        public string m_Function;
    }

    [Serializable]
    public class MoveAxes
    {
        public bool _x;
        public bool _y;
        public bool _z; 
    }
}
