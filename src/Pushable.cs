/*
 * While touching a collider on an m_PushedBy layer, copies that object's Rigidbody2D velocity onto
 * its own body on each physics contact step, so it moves along with the pusher.
 */
using UnityEngine;

public class Pushable : MonoBehaviour
{
	public LayerMask m_PushedBy;

	Rigidbody2D m_RigidBody;

	void Awake()
	{
		m_RigidBody = GetComponent<Rigidbody2D>();
	}

	void OnCollisionStay2D( Collision2D collision )
	{
		if ( Utils.IsLayerInMask( m_PushedBy, collision.gameObject.layer) )
		{
			m_RigidBody.velocity  = collision.gameObject.GetComponent<Rigidbody2D>().velocity;
		}
	}

}
