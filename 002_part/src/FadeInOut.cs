using UnityEngine;
using System.Collections;

[RequireComponent (typeof(UITexture))]
[RequireComponent (typeof(UIStretch))]

public class FadeInOut : MonoBehaviour
{
	
	public float initialDelay;

	public bool fadeIn = true;
	public bool fadeOut = true;
	
	public string fadeOutTo = "Main";
	public float holdTime = 3f;
	public float fadeTime = 0.5f;

	private Color startColor;

	void Start ()
	{
		StartCoroutine ("FadeIn");
	}

	/// <summary>
	/// Waits for any level load to finish before reading the texture colour, so the faded-to colour
	/// is the one the scene set up.
	/// </summary>
	IEnumerator FadeIn ()
	{
		while (Application.isLoadingLevel) {
			Debug.Log ("Loading");
			yield return null;
		}

		Debug.Log ("Loaded");
		UITexture widget = GetComponent<UITexture> ();	
		startColor = widget.color;
		Debug.Log (startColor);
		if (fadeIn) {
			widget.color = Color.black;
			// Starts from black and tweens back to the widget's own colour after initialDelay.
			TweenColor.Begin (gameObject, fadeTime, startColor).delay = initialDelay;
		}

		if (fadeOut) {
			// A tween to the widget's own colour, the second on the object after a fade in, carries
			// the finish callback that starts the fade out.
			TweenColor.Begin (gameObject, fadeTime, startColor).AddOnFinished (FadeOut);
		}
	}

	void FadeOut ()
	{
		// The delay of holdTime plus fadeTime holds the image visible before it fades to black.
		TweenColor.Begin (gameObject, fadeTime, Color.black).delay = holdTime + fadeTime;
		TweenColor.Begin (gameObject, fadeTime, Color.black).AddOnFinished (LoadLevel);
	}

	void LoadLevel ()
	{
		// Loads the scene named by fadeOutTo once the fade to black finishes.
		Application.LoadLevel (fadeOutTo);
	}
}
