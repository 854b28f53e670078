/*
 * Destroys its GameObject LifeTime seconds after each enable, with a floor of 0.1 seconds;
 * disabling cancels the pending destroy.
 */
using UnityEngine;

public class myVpRemoval : MonoBehaviour
{
	public float LifeTime = 1;
	protected vp_Timer.Handle m_DestroyTimer = new vp_Timer.Handle();

	void OnEnable() { vp_Timer.In(Mathf.Max(LifeTime, 0.1f), () => { Destroy(gameObject); }, m_DestroyTimer); }
	void OnDisable() { m_DestroyTimer.Cancel(); }

}
