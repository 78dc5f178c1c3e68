/*
 * A pickup that poisons a player who is not already poisoned, then hides and disables itself and
 * destroys its object once the pickup sound ends.
 */
using UnityEngine;

public class Poison : MonoBehaviour {

	public AudioClip pickupAudio;
	
	private bool m_broken = false;
	
	void Update()
	{
		// Waiting for the audio lets the pickup clip finish before the object goes away.
		if(m_broken && !audio.isPlaying)
			Destroy(gameObject);
	}
	
	void OnTriggerEnter(Collider other)
	{
		PlayerController otherController = other.GetComponent<PlayerController>();
		if(!m_broken && otherController != null && !otherController.IsPoisoned())
		{
			otherController.Poison();
			m_broken = true;
			
			audio.clip = pickupAudio;
			audio.loop = false;
			audio.Play();
			collider.enabled = false;
			GetComponentInChildren<Renderer>().enabled = false;
		}
	}
}
