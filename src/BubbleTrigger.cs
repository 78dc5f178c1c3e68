/*
 * Hands any collider entering this trigger to the bubble as its rider; any exit clears it.
 */
using UnityEngine;

public class BubbleTrigger : MonoBehaviour {

	public Bubble m_myBubble;
	
	protected void OnTriggerEnter(Collider other)
	{
		m_myBubble.AddTraveler(other.gameObject);	
	}
	
	protected void OnTriggerExit(Collider other)
	{
		m_myBubble.RemoveTraveler();
	}
}
