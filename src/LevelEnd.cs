using UnityEngine;

public class LevelEnd : MonoBehaviour {

	//The next level to load
	public string m_nextLevel = string.Empty;
	
	//Pause here until we've got all the story bits for this level
	public StoryScript storyObj;
	private bool m_waiting;
	
	// Use this for initialization
	void Start () 
	{
		// Reaching a level unlocks it in the saved list.
		DebugLevel.UnlockLevel(Application.loadedLevelName);
	}
	
	void OnTriggerEnter(Collider other)
	{
		CharacterController traveler = other.GetComponentInChildren<CharacterController>();		
		if(traveler != null)
		{
			//Pause the game as we load
			traveler.GetComponent<PlayerController>().PauseForever();
			
			// An empty m_nextLevel loads the default scene, which UnlockLevel never records.
			if(m_nextLevel != string.Empty)
			{
				//If we have a story object, wait to load level until it's finished talking to us
				if(storyObj)
				{
					// The load waits in Update until the story reports it has finished.
					m_waiting = true;
					storyObj.ForceStart();
				}
				else
				{
					Application.LoadLevel(m_nextLevel);	
				}
			}
			else
			{
				//Load the default level if we don't have a specific next one
				Application.LoadLevel("default");	
			}
		}
	}
	
	void Update()
	{	
		if(m_waiting && storyObj.HasFinished())
		{
			Application.LoadLevel(m_nextLevel);	
		}
	}

}
