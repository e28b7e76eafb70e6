/*
 * Keeps the child WhiteSmoke particle system moving when the game is almost frozen. Below a
 * timeScale of 0.01 it steps the system by unscaled frame time with slow, large, long-lived
 * particles; otherwise it restores the normal values.
 */
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour
{
	
	ParticleSystem ps;
	
	void Start ()
	{
		ps = transform.FindChild ("WhiteSmoke").gameObject.GetComponent<ParticleSystem> ();
	}
	
	void Update ()
	{
		if (Time.timeScale < 0.01f) {
			ps.startLifetime = 5.4f;
			ps.startSpeed = 0.44f;
			ps.startSize = 7.73f;
			ps.Simulate (Time.unscaledDeltaTime, true, false);
			ps.Play ();
		} else {
			ps.startLifetime = 1f;
			ps.startSpeed = 4.5f;
			ps.startSize = 2.5f;
			ps.Play ();
		}
	}
}
