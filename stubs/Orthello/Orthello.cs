// Replaces the Orthello 2D sprite framework (OT, OTAnimation, OTAnimatingSprite, OTEase) with the
// little that the game calls. A sprite keeps what plays for the host to show; nothing is drawn.
using System.Linq;
using UnityEngine;

public static class OT
{
	public static OTAnimation AnimationByName(string name)
	{
		return Engine.All<OTAnimation>().FirstOrDefault(a => a.name == name);
	}
}

/// <summary>An animation, named by its object.</summary>
public class OTAnimation : MonoBehaviour
{
}

public class OTAnimatingSprite : MonoBehaviour
{
	public OTAnimation animation;
	public bool flipHorizontal;
	public Color tintColor = new Color(1, 1, 1, 1);
	public float alpha = 1;

	public string frameset;
	public bool looping;
	public bool isPlaying;

	public void Play(string frameset) { Begin(frameset, false); }
	public void PlayOnce(string frameset) { Begin(frameset, false); }
	public void PlayLoop(string frameset) { Begin(frameset, true); }
	public void Stop() { isPlaying = false; }

	void Begin(string frameset, bool loop)
	{
		this.frameset = frameset;
		looping = loop;
		isPlaying = true;
	}
}

public class OTEase
{
}
