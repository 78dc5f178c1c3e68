/*
 * Keeps one PlayerSpawner in a static Instance and spawns player prefabs at m_spawnLocation, using
 * one life per spawn, and shows the HUD reset option once no lives are left.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour 
{
	public int numberLives;
	private static PlayerSpawner	m_instance;
	
	public GameObject				m_playerPrefab;
	public GameObject				m_spawnLocation;
	
	public static PlayerSpawner Instance{
		get{return m_instance;}
	}
	
	protected void Awake()
	{
		m_instance = this;
	}
	
	protected void Start()
	{
		Spawn();
	}
	
	public void Spawn()
	{
		if(numberLives > 0)
		{
			// With numberLives at 3, spawns report 2, 1 and 0 lives, and the fourth call shows
			// reset.
			numberLives--;
			GameObject obj = Instantiate(m_playerPrefab, m_spawnLocation.transform.position, Quaternion.identity) as GameObject;
			obj.GetComponent<PlayerController>().OnSpawn(numberLives);
		}
		else
		{
			//You lose!
			Camera.main.GetComponent<GameHUD>().SetShowReset(true);
		}
	}
}
