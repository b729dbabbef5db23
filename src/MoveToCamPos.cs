/*
 * Flies a pooled object toward a target point, either near the camera's view or a fixed world
 * position, using a Rigidbody2D. Enabling resets it and plays a sound. The first FixedUpdate
 * launches it in a random direction, and later FixedUpdates steer its velocity toward the target.
 * If m_DestroyOnComplete is set, getting close enough fades the trail, moves the object back to
 * its start point and despawns it through SimplePool.
 */
using UnityEngine;
using DG.Tweening;

public class MoveToCamPos : MonoBehaviour
{
    public Rigidbody2D m_RB;
    public float m_RightOffset;
    public float m_TopOffset;
    public float m_Speed;
    public float m_InitialForce;

    public bool m_ToWorldPos;
    public Vector2 m_WorldPos;

    public bool m_DestroyOnComplete = true;

    private bool m_Playing;
    private bool m_Despawning;

    private Camera m_MainCam;

    private Vector2 m_EndDirection;
    private Vector2 m_EndPoint;
    private Vector2 m_StartPoint;

    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        // The editor gizmo marks the target point derived from the main camera's size and
        // position.
        Vector2 endPoint = Utils.GetWidthHeight(Camera.main) / 2 - new Vector2(m_RightOffset, m_TopOffset) + Utils.Vector3to2(Camera.main.transform.position);
        Gizmos.DrawWireCube(new Vector3(endPoint.x , endPoint.y, 0.0f), new Vector3(10.0f, 10.0f ,10.0f));
    }

    void OnEnable()
    {
        m_Playing = false;
        m_Despawning = false;
        m_RB.velocity = Vector2.zero;
        RecalculateDir(false);
        Messenger<string>.Broadcast("PlaySound", "Collection_Trail");
    }

    void Awake()
    {
        // Awake runs before OnEnable, so m_MainCam is set by the time OnEnable calls
        // RecalculateDir.
        m_MainCam = Camera.main;
    }

    void FixedUpdate()
    {
        if (m_Despawning)
        {
            return;
        }

        // A squared distance under 200 means the object is within about 14.1 units of m_EndPoint.
        if (m_DestroyOnComplete && (Utils.Vector3to2(transform.position) - m_EndPoint).sqrMagnitude < 200.0f)
        {
            // The flags are set first so that later FixedUpdates return at the top while the trail
            // fades out.
            m_Despawning = true;
            m_Playing = false;
            m_RB.velocity = Vector2.zero;

            TrailRenderer t = GetComponent<TrailRenderer>();
            if (t != null)
            {
                // The trail time shrinks to 0 over 0.2 seconds. Only then is the object moved back
                // to its start point and despawned.
                t.DOTime(0.0f, 0.2f).OnComplete(delegate()
                {
                    transform.position = m_StartPoint;
                    SimplePool.Despawn(gameObject);
                });
            }
            else
            {
                transform.position = m_StartPoint;
                SimplePool.Despawn(gameObject);
            }
        }
        else
        {
            if (!m_Playing)
            {
                Play();
            }
            else
            {
                RecalculateDir();
                // Averaging pulls velocity toward twice m_Speed along the target direction. For
                // example, with speed 30 and direction (1,0), velocity goes from (0,0) to (20,0),
                // then to (33.3,0), and settles at (60,0).
                m_RB.velocity = (m_RB.velocity + m_EndDirection * m_Speed) / 1.5f;
            }
        }
    }

    public void Play(Vector3 localPosition)
    {
        transform.localPosition = localPosition;
        Play();
    }

    public void Play()
    {
        if (!m_Playing)
        {
            m_Playing = true;
            // The launch direction is random within a square and normalized, then scaled so its
            // length is m_InitialForce.
            var v = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
            v.Normalize();
            v *= m_InitialForce;
            m_RB.velocity = v;

            m_StartPoint = transform.position;
            // Passing init as true lets RecalculateDir place the object at the camera-based point
            // when targeting m_WorldPos.
            RecalculateDir(true);

            TrailRenderer t = GetComponent<TrailRenderer>();
            if (t != null)
            {
                // The trail time is raised to 0.2 over 0.1 seconds.
                t.DOTime(0.2f, 0.1f);
            }
        }
    }

    public void RecalculateDir(bool init = false)
    {
        Vector2 viewSize = Utils.GetWidthHeight(m_MainCam);
        // The width is always replaced by 379, whatever the camera reports.
        viewSize.x = 379.0f;
        // For example, with a view height of 200, offsets of (20,10) and the camera at (0,0), the
        // end point is (379/2 − 20, 100 − 10) = (169.5, 90).
        m_EndPoint = viewSize / 2 - new Vector2(m_RightOffset, m_TopOffset) + Utils.Vector3to2(Camera.main.transform.position);

        if (m_ToWorldPos)
        {
            // Only on launch is the object moved to the camera-based point. From then on,
            // m_WorldPos is the target.
            if(init)
                transform.position = m_EndPoint;
            m_EndPoint = m_WorldPos;
        }
        m_EndDirection = (m_EndPoint - Utils.Vector3to2(transform.position)).normalized;
    }
}
