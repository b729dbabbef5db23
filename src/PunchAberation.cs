/*
 * Drives the chromatic aberration value of the required vignette effect with DOTween. Punch jumps
 * to a peak and eases back to the rest value over 0.15 seconds; StretchTo ramps up, holds for a
 * while, then ramps back down. Both scale their target by the screen height relative to 720 pixels
 * and by m_GlobalMultiply. The rest value is captured in Awake.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent( typeof( UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration ) )]
public class PunchAberation : MonoBehaviour
{
	public float m_PunchTo;

	private float m_RestVolume;

	private UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration m_Aberation;

	private float m_GlobalMultiply = 1.25f;

	void Awake()
	{
		m_Aberation = GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();
		m_RestVolume = m_Aberation.chromaticAberration;
	}

	public void Reset()
	{
		m_Aberation.chromaticAberration = m_RestVolume;
	}
	
	public void Punch()
	{
		// For example, m_PunchTo of 2 on a 1080-pixel screen gives 2 × 1.5 × 1.25 = 3.75, which
		// then tweens back to the rest value.
		m_Aberation.chromaticAberration = m_PunchTo * ScreenMultiply() * m_GlobalMultiply;

		DG.Tweening.DOTween.To( ()=>{return m_Aberation.chromaticAberration;}, x => m_Aberation.chromaticAberration = x, m_RestVolume, 0.15f );
	}

	public void StretchTo( float volume, float in_out_duration, float duration)
	{
		volume *= ScreenMultiply() * m_GlobalMultiply;

		Sequence punch_seq = DG.Tweening.DOTween.Sequence();

		// The tween reads the current value when it starts, so the ramp begins from wherever an
		// earlier effect left it.
		punch_seq.Append( DG.Tweening.DOTween.To( ()=>{return m_Aberation.chromaticAberration;}, x => m_Aberation.chromaticAberration = x, volume, in_out_duration ).SetEase( Ease.OutSine ) );
		punch_seq.AppendInterval( duration );
		// The ramp down uses the same duration as the ramp up but DOTween's default ease.
		punch_seq.Append( DG.Tweening.DOTween.To( ()=>{return m_Aberation.chromaticAberration;}, x => m_Aberation.chromaticAberration = x, m_RestVolume, in_out_duration ) );

	}

	/// <summary>
	/// At 720 pixels this returns 1, and at 1440 pixels it returns 2.
	/// </summary>
	float ScreenMultiply()
	{
		float base_size = 720f;
		
		return Screen.height / base_size;
	}
}
