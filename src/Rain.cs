/*
 * Shrinks any player entering the trigger; Shrink does nothing unless the player has grown.
 */
using UnityEngine;

public class Rain : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		PlayerController otherController = other.GetComponent<PlayerController>();
		if(otherController != null)
		{
			otherController.Shrink();
		}
	}
}
