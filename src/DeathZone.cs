/*
 * Plays the acid death clip and kills any PlayerController that enters this trigger, with acid as
 * both type and surface.
 */
using UnityEngine;

public class DeathZone : MonoBehaviour {

	public AudioClip acidDeath;

    public void PlayDeathSound()
    {
       audio.PlayOneShot(acidDeath);
    }

	void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if(pc != null)
		{	
			PlayDeathSound();
			pc.Die(PlayerController.EDeathType.eAcid,PlayerController.EDeathSurface.eAcid);
		}
	}
}
