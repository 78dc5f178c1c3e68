/*
 * Draws the lives count, a Reset button that reloads the current scene, and full-screen failure
 * and poison-countdown labels. Other scripts set what is shown through SetPoison, SetNumLives and
 * SetShowReset.
 */
using UnityEngine;

public class GameHUD : MonoBehaviour {

	public GUISkin hudSkin;
	public GUISkin poisonSkin;
	
	private bool m_showPoison;
	private int m_poisonTime;
	
	private float m_lastPoisonChange;
	
	private int m_numLives;
	
	private bool m_showReset;
	
	void OnGUI()
	{
		//Num lives
		GUI.Label(new Rect(15,15,300,300),m_numLives + " Lives",hudSkin.label);

		if(GUI.Button(new Rect(Screen.width - 210, 10,200,40),"Reset",hudSkin.button))
		{
			Application.LoadLevel(Application.loadedLevelName);
		}

		if(m_showReset)
		{
			GUI.Label(new Rect(0,0,Screen.width,Screen.height),"Failure of a Child",poisonSkin.label);
		}
		
		// Drawn after the failure label, so the countdown appears over it when both are on.
		if(m_showPoison)
		{
			GUI.Label(new Rect(0,0,Screen.width,Screen.height),m_poisonTime.ToString(),poisonSkin.label);
		}
	}
	
	public void SetPoison(bool on,int time)
	{
		m_poisonTime = time;
		m_showPoison = on;
		
		m_lastPoisonChange = Time.time;
	}
	
	public void SetNumLives(int lives)
	{
		m_numLives = lives;
	}
	
	public void SetShowReset(bool show)
	{
		m_showReset = show;
	}
}
