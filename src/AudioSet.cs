using UnityEngine;

public class AudioSet : MonoBehaviour {

	public AudioClip[] clips;
	public float randomDelayRange;
	
	private float m_startTime;
	private float m_rand;

	// Use this for initialization
	void Start () {
		m_startTime = Time.time;
		m_rand = Random.Range(0.0f,randomDelayRange);
	}
	
	// Update is called once per frame
	void Update () {
		// After one random start delay, a new random clip plays whenever the last one finishes.
		if(Time.time > m_startTime + m_rand && !audio.isPlaying)
		{
			// Integer Random.Range excludes its upper bound.
			audio.clip = clips[Random.Range(0,clips.Length)];
			audio.Play();
		}
	}
}
