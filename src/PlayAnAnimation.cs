using UnityEngine;

public class PlayAnAnimation : MonoBehaviour {

	protected OTAnimatingSprite m_sprite;
	public string m_animationName;
	// Use this for initialization
	void Start () {
		m_sprite = GetComponentInChildren<OTAnimatingSprite>();
	}
	
	// Update is called once per frame
	void Update () {
	
		// Sets and loops the named animation only while the sprite has none.
		if(m_sprite.animation == null)
		{
			m_sprite.animation = OT.AnimationByName(m_animationName);
			m_sprite.PlayLoop("base");
		}
	}
}
