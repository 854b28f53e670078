/*
 * Registers for "activateAirAttackButton", whose handler plays the attached tween; a click shakes
 * the camera with the explosion sound, rewinds the tween and posts "doAirAttack".
 */
using UnityEngine;
using DG.Tweening;

public class startAirAttackButton : MonoBehaviour
{
	public AudioClip bombExplosionSfx;
	void Start ()
	{
		NotificationCenter.DefaultCenter.AddObserver (this, "activateAirAttackButton");
	}

	void OnClick ()
	{
		vp_LocalPlayer.CameraShake (3, bombExplosionSfx, null);
		GetComponent<DOTweenAnimation> ().DORewind ();
		NotificationCenter.DefaultCenter.PostNotification (this, "doAirAttack");
	}

	void activateAirAttackButton ()
	{
		GetComponent<DOTweenAnimation> ().DOPlay ();
	}
}
