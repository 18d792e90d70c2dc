// Stand-in for the NGUI widgets the game's HUD uses (UILabel, UISprite, UISlider, TweenAlpha):
// plain components that hold what the scripts set. A TweenAlpha moves its alpha toward 1 when played
// forward and toward 0 when reversed, on unscaled time as NGUI's tweens do by default.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public float fillAmount = 1f;
}

public class UISlider : MonoBehaviour
{
	public float value = 1f;
}

public class TweenAlpha : MonoBehaviour
{
	public float value;
	public float duration = 1f;
	float target;

	public void PlayForward() { target = 1f; enabled = true; }
	public void PlayReverse() { target = 0f; enabled = true; }

	void Update()
	{
		float change = Time.unscaledDeltaTime / duration;
		value = value < target ? Mathf.Clamp(value + change, 0f, target) : Mathf.Clamp(value - change, target, 1f);
	}
}
