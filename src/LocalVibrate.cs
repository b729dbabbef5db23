/*
 * Sends a vibration request for this object's horizontal position through the three-argument
 * Messenger, either when the object is enabled or when PlayVibrate is called.
 */
using UnityEngine;

public class LocalVibrate : MonoBehaviour
{

    public bool m_PlayOnEnable = false;

    public float m_Amplitude;
    public float m_Duration;

    void OnEnable()
    {
        if (m_PlayOnEnable)
        {
            PlayVibrate();
        }
    }

    public void PlayVibrate()
    {
        if (gameObject.activeInHierarchy)
        {
            // The request goes out only if the FollowCam on the main camera's root exists and
            // reports this position as on the level.
            FollowCam fc = Camera.main.transform.root.GetComponent<FollowCam>();
            if (fc != null && fc.IsOnLevel(transform.position))
            {
                Messenger<float, float, float>.Broadcast("VibrateParams", transform.position.x, m_Amplitude, m_Duration, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }
}
