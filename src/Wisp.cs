/*
 * Moves a wisp back and forth between two destinations. When a player enters its trigger, it kills
 * that player without a corpse and bobs between a point 1.5 units above the victim and the victim
 * itself. Once the victim's object is destroyed, it goes back to patrolling from m_destination1.
 * No movement happens unless both destinations are set.
 */
using UnityEngine;

public class Wisp : MonoBehaviour {

	/// <summary>
	/// Distance below which a target counts as reached.
	/// </summary>
	protected const float m_offsetToArrive = 0.5f;
	
	public AudioClip[] eatAudio;
	
	public Transform m_destination1;
	public Transform m_destination2;
	
	public float m_speed;
	
	protected Transform 	m_curDestination;
	protected bool			m_killing = false;
	protected bool			m_up;
	protected Vector3		m_offsetKill;
	
	protected OTAnimatingSprite	m_sprite;
	
	void OnTriggerEnter(Collider other)
	{
		PlayerController otherController = other.GetComponent<PlayerController>();
		if(otherController != null)
		{
			m_killing = true;
			m_curDestination = other.transform;
			m_up = true;
			otherController.Die(PlayerController.EDeathType.eWisp, otherController.GetDeathSurface(otherController.m_lastCollidedObject), false);
			// Picks a random eat clip from the whole array.
			audio.PlayOneShot(eatAudio[Random.Range(0, eatAudio.Length)]);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		m_curDestination = m_destination1;
		m_sprite = GetComponentInChildren<OTAnimatingSprite>();
		
		m_offsetKill = new Vector3(0,1.5f,0);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_sprite.animation == null)
		{
			m_sprite.animation = OT.AnimationByName("WispFly");
			m_sprite.PlayLoop("base");
		}
		
		if(m_destination1 != null && m_destination2 != null)
		{
			if(m_killing)
			{
				// A destroyed player's Transform compares equal to null, which ends the kill.
				if(m_curDestination == null)
				{
					m_killing = false;
					m_curDestination = m_destination1;
				}
				else if(m_up)
				{
					// The wisp rises toward the point above the victim, then turns back down once
					// within reach of it.
					transform.position += (m_curDestination.position + m_offsetKill - transform.position).normalized * m_speed * Time.deltaTime;
					if((m_curDestination.position + m_offsetKill -transform.position).magnitude < m_offsetToArrive)
						m_up = false;
				}
				else
				{
					transform.position += (m_curDestination.position - transform.position).normalized * m_speed * Time.deltaTime;
					if((transform.position - m_curDestination.position).magnitude < m_offsetToArrive)
						m_up = true;
				}
			}
			else
			{
				transform.position += (m_curDestination.position - transform.position).normalized * m_speed * Time.deltaTime;
				// On reaching a patrol point the target switches to the other one.
				if((transform.position - m_curDestination.position).magnitude < m_offsetToArrive)
				{
					if(m_curDestination == m_destination1)
					{
						m_curDestination = m_destination2;
					}
					else
					{
						m_curDestination = m_destination1;
					}
				}
			}
		}
	}
}
