/*
 * Fades the Image or Text on fadeIn from its starting alpha to zero over fadeTime after delay,
 * optionally holding the player's TankController off meanwhile.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFade : MonoBehaviour {
	public GameObject fadeIn;

	public float fadeTime = 1f;
	public float delay = 0f;

	public bool lockController = false;

	float elapsedTime;

	float initialAlpha;

	void Start() {
		elapsedTime = -delay;

		Graphic graphic = fadeIn.GetComponent<Image> ();

		if (graphic == null) {
			graphic = fadeIn.GetComponent<Text> ();
		}

		initialAlpha = graphic.color.a;
	}

	void Update() {
		if (fadeIn) {
			Graphic graphic = fadeIn.GetComponent<Image> ();

			if (graphic == null) {
				graphic = fadeIn.GetComponent<Text> ();
			}

			if (elapsedTime <= fadeTime) {
				elapsedTime += Time.deltaTime;
				// Negative elapsedTime during the delay keeps alpha capped at initialAlpha; with
				// fadeTime 1, elapsed 0.5 gives at most 0.5.
				graphic.color = new Color (graphic.color.r, graphic.color.g, graphic.color.b, 
					Mathf.Min(initialAlpha, (1 - (elapsedTime / fadeTime))));

				if (lockController) {
					GameObject player = GameObject.FindGameObjectWithTag ("Player");
					TankController control = player.GetComponent<TankController> (); 

					// Control returns once alpha drops to 0.25 or below.
					control.enabled = graphic.color.a > .25f ? false : true;
				}
			} else {
				// Past fadeTime, alpha is pinned at zero.
				graphic.color = new Color (graphic.color.r, graphic.color.g, graphic.color.b, 0);
			}
		}
	}

	public void OnReloadLevel() {
		elapsedTime = -delay;
	}
}
