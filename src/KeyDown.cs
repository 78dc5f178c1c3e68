using UnityEngine;

public class KeyDown : MonoBehaviour {

	public string m_keyToLookFor;
	
	protected OTAnimatingSprite m_sprite;
	// Use this for initialization
	void Start () {
		m_sprite = GetComponentInChildren<OTAnimatingSprite>();
	}
	
	// Update is called once per frame
	void Update () {
		
		// KeyDown or KeyUp is assigned every frame, following whether the named button is held.
		if(Input.GetButton(m_keyToLookFor))
		{
			m_sprite.animation = OT.AnimationByName("KeyDown");
		}
		else
		{
			m_sprite.animation = OT.AnimationByName("KeyUp");
		}
	}
}
