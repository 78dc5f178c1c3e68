/*
 * Carries a player upward on a rising bubble, then pops it. BubbleTrigger calls AddTraveler and
 * RemoveTraveler as colliders enter and leave. Each frame, Update uses the stored controller to
 * keep the rider just above the bubble. Once the life timer passes the lifespan, the loop sound
 * gives way to the pop sound and the pop animation plays. The object is destroyed after the pop
 * time.
 */
using UnityEngine;

public class Bubble : MonoBehaviour {

	public float m_riseSpeed = 1.0f;
	public float m_verticalOffset = 0.25f;
	public float m_lifespan = 10.0f;
	public float m_popAnimTime = 2.0f;
	
	public AudioClip popAudio;
	public AudioClip loopAudio;
	
	protected Rigidbody body;
	protected CharacterController m_onController;
	protected PlayerController m_pc;
	protected float m_yOffset;
	protected float m_lifeTimer;
	protected OTAnimatingSprite m_sprite;
	private bool m_playingPop;
	
	// Use this for initialization
	void Start () {
		body = GetComponent<Rigidbody>();
		m_sprite = GetComponentInChildren<OTAnimatingSprite>();
		
		audio.loop = true;
		audio.clip = loopAudio;
		audio.Play();
	}
	
	// Update is called once per frame
	void Update () {
		m_lifeTimer += Time.deltaTime;		
		
		if(m_lifeTimer > m_lifespan)
		{
			// m_playingPop makes the pop sound play once, even though this branch runs every frame
			// after the lifespan.
			if(!m_playingPop)
			{
				audio.Stop();
				audio.loop = false;
				audio.PlayOneShot(popAudio);
				m_playingPop = true;
			}
			
			OTAnimation pop = OT.AnimationByName("BubblePop");
			if(m_sprite.animation != pop)
			{
				Debug.Log("Playing pop");
				m_sprite.animation = pop;
				m_sprite.Play("base");
			}
			
			// With the defaults of 10 and 2 seconds, the bubble is destroyed 12 seconds after it
			// starts.
			if(m_lifeTimer > m_lifespan + m_popAnimTime)
			{
				Destroy(gameObject);
			}
			
		}
		else
		{
			if(m_sprite.animation == null)
			{
				m_sprite.animation = OT.AnimationByName("BubbleIdle");
				m_sprite.PlayLoop("base");
			}
			
			//Move the bubble guy
			float originalY = transform.position.y;
			transform.position += new Vector3(0.0f, m_riseSpeed * Time.deltaTime, 0.0f);
				
			// The rider is placed from the bubble's height before this frame's rise. While the
			// rider rides, its vertical velocity is cleared every frame unless Jump is held.
			if(m_onController != null && m_pc != null)
			{
				Vector3 onVector = m_onController.transform.position;
				if(m_pc.HasGrown)
				{
					onVector.y = originalY + m_yOffset*m_pc.m_sizeGrow*0.82f;
				}
				else
				{
					onVector.y = originalY + m_yOffset;
				}
				
				m_onController.transform.position = onVector;
				
				if(!Input.GetButton("Jump"))
				{
					m_pc.ClearVerticalVelocity();
				}
			}
		}
	}
	
	public void AddTraveler(GameObject other)
	{
		m_onController = other.GetComponentInChildren<CharacterController>();
		if(m_onController != null)
		{
			// Sets how far above the bubble the rider sits: height 2, center.y 0 and offset 0.25
			// give 1.25.
			m_yOffset = m_onController.height/2 - m_onController.center.y + m_verticalOffset;
		}
		m_pc = other.GetComponentInChildren<PlayerController>();
	}
	
	public void RemoveTraveler()
	{
		m_onController = null;
		m_pc = null;
	}
}
