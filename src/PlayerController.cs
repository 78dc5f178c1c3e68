/*
 * Drives the player character: FixedUpdate turns Left, Right and Jump input into m_velocity and
 * plays surface-dependent step and jump sounds, and Update moves the CharacterController by that
 * velocity, picks the sprite animation and handles eating, poison and death.
 * OnControllerColliderHit records the last touched object, which sets the walking surface and can
 * cause a fall death. Die only marks the death; Update plays it out, then FinishDeath may drop a
 * corpse for the surface, asks PlayerSpawner for the next player and destroys this one.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour 
{
	/// <summary>
	/// Used as the Lerp factor each physics step, and Mathf.Lerp clamps it to 0..1, so the default
	/// 3 (or 1.5 in the air at half air speed) snaps speed straight to the target.
	/// </summary>
	public float m_accelSpeed = 3;
	public float m_maxSpeed = 100;
	/// <summary>
	/// Subtracted once per FixedUpdate, so it is a change per physics step, not per second.
	/// </summary>
	public float m_gravity = 3;
	public float m_jumpSpeed;
	public float m_percentAirSpeed = 0.5f;
	/// <summary>
	/// Becomes m_speedMultiplier while grown, scaling run speed, jump speed and the fall-death
	/// threshold.
	/// </summary>
	public float m_grownSpeedMultiplier = 2.0f;
	public float m_sizeGrow = 2;
	public float m_deathFallSpeed = 5;
	public float	stepAudioLenth = 0.1f;
	public float m_timeTillPoistonKillsYou = 4f;
	
	/// <summary>
	/// Time of the last step sound; the next one waits stepAudioLenth seconds after it.
	/// </summary>
	private float m_lastStepTime;
	
	public AudioClip[] 	walkDirtAudio;
	public AudioClip[]	walkTreeAudio;
	public AudioClip[]	walkGiantAudio;
	public AudioClip[]  walkAcidAudio;
	
	/// <summary>
	/// Set only from hits whose normal points mostly up; it selects the walk and jump clip arrays.
	/// </summary>
	private EDeathSurface 	m_walkingSurface;
	/// <summary>
	/// Wraps at 6, so each walk array is read at indices 0 to 5; m_jumpIndex wraps at 3 and
	/// m_coughIndex at 4.
	/// </summary>
	private int				m_walkIndex;
	
	public AudioClip[]	jumpDirtAudio;
	public AudioClip[]	jumpAcidAudio;
	public AudioClip[]	jumpTreeAudio;
	public AudioClip[]	jumpGiantAudio;
	private int				m_jumpIndex;
	
	/// <summary>
	/// Counts down one per FixedUpdate; a jump sound plays only at 0 and resets it to 3, so holding
	/// Jump on the ground does not replay the clip every step.
	/// </summary>
	private int				m_jumpFrameDelay;
	
	public AudioClip[]	deathAudio;
	public AudioClip 	eatAudio;
	public AudioClip[]  poisonAudio;
	private int			m_coughIndex;
	public AudioSource poisonAudioSource;
	
	protected CharacterController	m_controller;
	/// <summary>
	/// Built in FixedUpdate and applied in Update, scaled by Time.deltaTime.
	/// </summary>
	protected Vector3 m_velocity;
	protected int m_numLives;
	
	protected float m_poisonTimer;
	protected bool	m_isPoisoned;
	
	protected float m_speed;
	protected float m_speedMultiplier = 1.0f;
	
	protected float m_verticalSpeed;
	
	protected bool	m_dying = false;
	protected float m_deathTimer;
	public float	m_deathAnmationTime = 2;
	
	public EDeathType	m_deathType;
	public EDeathSurface m_deathSurface;
	public bool			m_dropCorpse;
	
	private bool		m_paused;
	
	protected GameHUD	m_hud;
	
	public enum EDeathSurface{
		eConcrete,
		eAcid,
		eDirt,
		eTree,
		eBubble,
		eGround,
	}
	
	public enum EDeathType{
		ePoison,
		eAcid,
		eFalling,
		eWisp,
	}
	
	public bool	m_canDieFromFalling = false;
	
	/// <summary>
	/// The latest object hit by the controller; used for eating, for the poison death surface and
	/// by Wisp.
	/// </summary>
	public GameObject	m_lastCollidedObject;
	private bool		m_hasGrown;
	
	[System.Serializable]
	public class CorpseData{
		public EDeathSurface	m_surface;
		public GameObject		m_associatedCorpse;
	}
	
	public CorpseData[]		m_corpseData;
	
	public bool HasGrown{
		get{return m_hasGrown;}
	}
	
	public void PauseForever()
	{
		m_paused = true;
	}
	
	protected void Start()
	{
		m_controller = GetComponent<CharacterController>();
		
		// Indexed by EDeathSurface value, so each surface's corpse lands at its enum slot; a
		// surface missing from m_corpseData leaves a null slot, and a surface whose value is at or
		// past the array length is skipped here and in FinishDeath.
		m_orderedCorpses = new GameObject[m_corpseData.Length];
		foreach(CorpseData corpse in m_corpseData)
			if((int)corpse.m_surface < m_orderedCorpses.Length)
				m_orderedCorpses[(int)corpse.m_surface] = corpse.m_associatedCorpse;
		
		m_hud = Camera.main.GetComponent<GameHUD>();
		
		m_sprite = GetComponentInChildren<OTAnimatingSprite>();
	}
	
	protected void FixedUpdate()
	{
		if(m_paused)
			return;
		
		m_jumpFrameDelay = Mathf.Max(0, m_jumpFrameDelay - 1);
		
		if(!m_dying)
		{
			//Walking
			if(Input.GetButton("Right"))
			{
				if(m_controller.isGrounded)
					m_speed = Mathf.Lerp(m_speed, m_maxSpeed * m_speedMultiplier, m_accelSpeed);
				else
					m_speed = Mathf.Lerp(m_speed, m_maxSpeed * m_speedMultiplier, m_accelSpeed * m_percentAirSpeed);
			}
			else if(Input.GetButton("Left"))
			{
				if(m_controller.isGrounded)
					m_speed = Mathf.Lerp(m_speed, -m_maxSpeed * m_speedMultiplier, m_accelSpeed);
				else
					m_speed = Mathf.Lerp(m_speed, -m_maxSpeed * m_speedMultiplier, m_accelSpeed * m_percentAirSpeed);
			}
			else
				m_speed = 0;
			
			if(m_controller.isGrounded)
			{
				if(Input.GetButton("Jump"))
				{
					// m_jumpCountdown keeps m_isJumping set for several Update frames, because
					// isGrounded can still be true right after the jump starts.
					m_verticalSpeed = m_jumpSpeed * m_speedMultiplier;
					m_isJumping = true;
					m_jumpCountdown = 3;
					if(m_jumpFrameDelay == 0)
					{
						// The grown clips are used unless the surface is a bubble or a tree, which
						// override them.
						AudioClip[] clipArray = m_hasGrown ? jumpGiantAudio : jumpDirtAudio;
						if(m_walkingSurface == EDeathSurface.eBubble)
							clipArray = jumpAcidAudio;
						else if(m_walkingSurface == EDeathSurface.eTree)
							clipArray = jumpTreeAudio;
						
						audio.PlayOneShot(clipArray[m_jumpIndex++]);
						m_jumpIndex %= 3;
						m_jumpFrameDelay = 3;
					}
				}
				else
				{
					// Grounded without a jump, vertical speed restarts at zero, so each step only
					// adds one step of gravity and the controller keeps pressing into the ground.
					m_verticalSpeed = 0;
					
					if(Mathf.Abs(m_speed) > 0.1f && Time.time > m_lastStepTime + stepAudioLenth)
					{
						m_lastStepTime = Time.time;
						AudioClip[] clipArray = m_hasGrown ? walkGiantAudio : walkDirtAudio;
						if(m_walkingSurface == EDeathSurface.eTree)
							clipArray = walkTreeAudio;
						else if(m_walkingSurface == EDeathSurface.eBubble)
							clipArray = walkAcidAudio;
						
						audio.PlayOneShot(clipArray[m_walkIndex++]);
						m_walkIndex %= 6;
					}
				}
			}
		}
		
		// Gravity also runs while dying, so a dying player keeps falling.
		m_verticalSpeed -= m_gravity;
		m_velocity = new Vector3(m_speed, m_verticalSpeed, 0);
	}
	
	protected void Update()
	{
		if(m_paused)
		{
			m_sprite.Stop();
			return;
		}
		
		// Called every frame because the animations are looked up lazily.
		GetAnimations();
		
		if(!m_dying)
		{
			// The 0.1 dead zone keeps the sprite from flipping on tiny speeds.
			if(m_velocity.x > 0.1f && m_sprite.flipHorizontal)
			{
				m_sprite.flipHorizontal = false;
			}
			else if(m_velocity.x < -0.1f && !m_sprite.flipHorizontal)
			{
				m_sprite.flipHorizontal = true;
			}
			
			if(m_isJumping)
			{
				// The countdown goes 3, 2, 1, 0, -1, so at least four Update frames pass before
				// landing can end the jump.
				if(m_controller.isGrounded && m_jumpCountdown < 0)
				{
					m_isJumping = false;
				}
				else
				{
					m_jumpCountdown--;
					
					//Jump
					if(m_velocity.y > 0)
					{
						if(m_sprite.animation != m_jump)
						{
							m_sprite.animation = m_jump;
							m_sprite.PlayOnce("base");
						}
					}
					//Fall
					else if(m_sprite.animation != m_fall)
					{
						m_sprite.animation = m_fall;
						m_sprite.PlayOnce("base");
					}
				}
			}
			else if(!Mathf.Approximately(m_velocity.x, 0))
			{
				//Walk
				if(	m_sprite.animation != m_walk)
				{
					m_sprite.animation = m_walk;
					m_sprite.PlayLoop("base");
				}
			}
			else
			{
				//Idle
				if(m_sprite.animation != m_idle)
				{
					m_sprite.animation = m_idle;
					m_sprite.PlayLoop("base");
				}
			}
			
			// Only objects tagged Corpse can be eaten, and each one eaten calls Grow.
			if(Input.GetButtonDown("Eat"))
			{
				if(m_lastCollidedObject != null && m_lastCollidedObject.tag.CompareTo("Corpse") == 0)
				{
					audio.PlayOneShot(eatAudio);
					Destroy(m_lastCollidedObject);
					Grow();
				}
			}
			
			if(m_isPoisoned)
			{
				if(!poisonAudioSource.isPlaying)
				{
					// A new cough starts only when the previous one has finished.
					poisonAudioSource.clip = poisonAudio[m_coughIndex++];
					poisonAudioSource.Play();
					m_coughIndex %= 4;
				}
				
				m_sprite.tintColor = new Color(0f, 1f,0f,0f);
				m_poisonTimer += Time.deltaTime;
				if(m_poisonTimer > m_timeTillPoistonKillsYou)
				{
					// Die acts only once, so calls on later frames do nothing.
					Die(EDeathType.ePoison, GetDeathSurface(m_lastCollidedObject));
				}
				// Shows whole seconds left, rounded up: with 4 seconds allowed, a timer of 0.3
				// shows 4 and 3.9 shows 1.
				m_hud.SetPoison(true, Mathf.FloorToInt(m_timeTillPoistonKillsYou - m_poisonTimer) + 1);
			}
			else if(m_hud)
			{
				m_hud.SetPoison(false, 0);
				m_hud.SetNumLives(m_numLives);
			}
			
			m_controller.Move(m_velocity * Time.deltaTime);
		}
		else
		{
			if(m_sprite.animation != m_die)
			{
				m_sprite.animation = m_die;
				m_sprite.PlayOnce("base");
			}
			
			// For a wisp death the sprite fades from fully visible to invisible over the death
			// animation time.
			if(m_deathType == EDeathType.eWisp)
				m_sprite.alpha = Mathf.Lerp(1,0,m_deathTimer / m_deathAnmationTime);
			
			m_deathTimer += Time.deltaTime;
			if(m_deathTimer > m_deathAnmationTime)
			{
				// Destroy is deferred to the end of the frame, so the rest of this Update still
				// runs.
				FinishDeath();
			}
			
			m_velocity.x = 0;
			
			// An acid death leaves the body where it is; other deaths keep falling straight down.
			if(m_deathType != EDeathType.eAcid)
				m_controller.Move(m_velocity * Time.deltaTime);
		}
	}
	
	protected OTAnimation	m_idle;
	protected OTAnimation	m_walk;
	protected OTAnimation	m_jump;
	protected OTAnimation	m_fall;
	protected OTAnimation	m_die;
	protected OTAnimatingSprite m_sprite;
	
	protected bool			m_isJumping;
	protected int			m_jumpCountdown;
	protected GameObject[]	m_orderedCorpses;
	
	/// <summary>
	/// Each animation is looked up by name only while its field is still null.
	/// </summary>
	protected void GetAnimations()
	{
		if(m_idle == null)
			m_idle = OT.AnimationByName("PlayerIdle");
		if(m_walk == null)
			m_walk = OT.AnimationByName("PlayerWalk");
		if(m_jump == null)
			m_jump = OT.AnimationByName("PlayerJump");
		if(m_fall == null)
			m_fall = OT.AnimationByName("PlayerJumpFall");
		if(m_die == null)
			m_die = OT.AnimationByName("PlayerDie");
	}
	
	/// <summary>
	/// Eating while already grown destroys this player and spawns a new one, which costs a life.
	/// </summary>
	public void Grow()
	{
		if(m_hasGrown)
		{
			Destroy(gameObject);
			PlayerSpawner.Instance.Spawn();
		}
		else
		{
			// Only x and y scale; z is kept as is.
			transform.localScale = new Vector3(transform.localScale.x * m_sizeGrow, transform.localScale.y * m_sizeGrow, transform.localScale.z);
			m_speedMultiplier = m_grownSpeedMultiplier;
			m_hasGrown = true;
			CameraMove.Instance.Grow();
		}
	}
	
	/// <summary>
	/// Undoes Grow, and does nothing unless grown.
	/// </summary>
	public void Shrink()
	{
		if(m_hasGrown)
		{
			transform.localScale = new Vector3( transform.localScale.x / m_sizeGrow, transform.localScale.y / m_sizeGrow, transform.localScale.z );
			m_speedMultiplier = 1.0f;
			m_hasGrown = false;
			CameraMove.Instance.Shrink();
		}
	}
	
	/// <summary>
	/// Makes the camera follow this player and stores the lives count for the HUD.
	/// </summary>
	public void OnSpawn(int nLives)
	{
		if(CameraMove.Instance)
			CameraMove.Instance.m_cameraTarget = transform;
		m_numLives = nLives;
	}
	
	public void Die(EDeathType deathType, EDeathSurface surfaceType)
	{
		Die(deathType, surfaceType, true);
	}
	
	/// <summary>
	/// Only the first call counts; later calls while dying are ignored.
	/// </summary>
	public void Die(EDeathType deathType, EDeathSurface surfaceType, bool dropsCorpse)
	{
		if(!m_dying)
		{
			m_dying = true;
			m_deathType = deathType;
			m_deathSurface = surfaceType;
			m_dropCorpse = dropsCorpse;
			
			AudioClip clip = null;
			
			switch(deathType)
			{
			case EDeathType.ePoison:
				// deathAudio is read at indices 0, 2 and 3, so it needs at least four clips.
				clip = deathAudio[0];
				break;
			case EDeathType.eFalling:
				clip = deathAudio[2];
				break;
			case EDeathType.eWisp:
				clip = deathAudio[3];
				break;
			}
			
			audio.PlayOneShot(clip);
		}
	}
		
	protected void FinishDeath()
	{
		// For poison the surface is taken again at the end, since the player may have moved during
		// the death animation.
		if(m_deathType == EDeathType.ePoison)
			m_deathSurface = GetDeathSurface(m_lastCollidedObject);
		
		if(m_dropCorpse)
		{
			if((int)m_deathSurface < m_orderedCorpses.Length && m_orderedCorpses[(int)m_deathSurface] != null)
			{
				GameObject obj = Instantiate(m_orderedCorpses[(int)m_deathSurface], transform.position, Quaternion.identity) as GameObject;
				if(m_hasGrown)
				{
					// Grown concrete and dirt corpses are scaled up to match, with z taken from
					// the player's own scale.
					if(m_deathSurface == EDeathSurface.eConcrete || m_deathSurface == EDeathSurface.eDirt)
					{
						obj.transform.localScale = new Vector3( obj.transform.localScale.x * m_sizeGrow, obj.transform.localScale.y * m_sizeGrow, transform.localScale.z );
					}
				}
			}
		}
		
		// The next player is spawned before this object is destroyed.
		PlayerSpawner.Instance.Spawn();
		Destroy(gameObject);
	}
	
	public void OnControllerColliderHit(ControllerColliderHit hit)
	{
		m_lastCollidedObject = hit.gameObject;
		
		// A normal with y above 0.5 means a surface tilted less than 60 degrees, which counts as
		// ground to walk on.
		if(hit.normal.y > 0.5)
			m_walkingSurface = GetDeathSurface(m_lastCollidedObject);
		if(m_canDieFromFalling)
		{
			// With a fall threshold of 5 and a multiplier of 2, a grown player dies below -10
			// vertical speed and a normal one below -5.
			if(m_hasGrown && m_verticalSpeed < -(m_deathFallSpeed * m_grownSpeedMultiplier) ||
				!m_hasGrown && m_verticalSpeed < -m_deathFallSpeed)
			{
				Debug.Log("Died from fall speed of " + (-m_verticalSpeed));
				Die(EDeathType.eFalling, GetDeathSurface(m_lastCollidedObject));
			}
		}
	}
	
	public void ClearVerticalVelocity()
	{
		m_verticalSpeed = 0;
	}
	
	/// <summary>
	/// Maps the object's tag to a surface, and any tag not listed falls through to eTree.
	/// </summary>
	public EDeathSurface GetDeathSurface(GameObject surface)
	{
		if(surface.tag.CompareTo("Dirt") == 0)
			return EDeathSurface.eDirt;
		else if(surface.tag.CompareTo("DirtGround") == 0)
			return EDeathSurface.eGround;
		else if(surface.tag.CompareTo("Concrete") == 0)
			return EDeathSurface.eConcrete;
		else if(surface.tag.CompareTo("Acid") == 0)
			return EDeathSurface.eAcid;
		else if(surface.tag.CompareTo("Tree") == 0)
			return EDeathSurface.eTree;
		else if(surface.tag.CompareTo("Bubble") == 0)
			return EDeathSurface.eBubble;
		return EDeathSurface.eTree;
	}
	
	public void Poison()
	{
		m_isPoisoned = true;
	}
	
	public bool IsPoisoned()
	{
		return m_isPoisoned;
	}
}
