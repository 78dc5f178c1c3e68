/*
 * Shows a caption and plays an optional voice clip once, when a player enters the trigger or
 * ForceStart is called, and clears the text after duration seconds.
 */
using UnityEngine;

public class StoryScript : MonoBehaviour 
{
	public AudioClip vox;
	
	public string	text = string.Empty;
	public float	duration = 10.0f;
	
	private bool	m_activated = false;
	private float	m_startTime;
	
	private GUIText m_text;
	
	public bool HasFinished()
	{
		return m_activated && Time.time > m_startTime + duration;
	}
	
	// Use this for initialization
	void Start () 
	{
		m_text = GetComponentInChildren<GUIText>();
		m_text.text = string.Empty;
		// Turns the backslash-n pairs typed in the inspector into real newlines.
		text = text.Replace("\\n", "\n"); //Doesn't seem to treat them correctly at first glance
	}

	// Update is called once per frame
	void Update () 
	{
		if(m_activated && Time.time > m_startTime + duration)
		{
			m_text.text = string.Empty;
		}
	}
	
	public void ForceStart()
	{
		// Activation happens once, so later triggers and calls are ignored.
		if(m_activated)
			return;
		
		if(vox)
			audio.PlayOneShot(vox);
		
		m_text.text = text;
		m_activated = true;
		m_startTime = Time.time;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(m_activated)
			return;
		
		PlayerController otherController = other.GetComponent<PlayerController>();
		if(otherController != null)
		{
			ForceStart();
		}
	}
}
