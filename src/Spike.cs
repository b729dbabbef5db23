/*
 * Plays the assigned AnimUpdater animation whenever Shine is called.
 */
using UnityEngine;

public class Spike : MonoBehaviour
{

	public AnimUpdater m_Anim;

	public void Shine()
	{
		m_Anim.Play();
	}
	
}
