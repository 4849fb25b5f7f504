using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Full-screen image of scene "game": a restart fades it to black and reloads the scene, and the
/// reloaded scene fades it away again.
/// </summary>
public class FadeImgController : MonoSingleton<FadeImgController> {
	public const string NEED_FADEIN = "NeedFadeIn";
	Image fadeImg;
	float fadeTime = 0.1f;

	public override void Init () {
		base.Init ();
		fadeImg = GetComponent<Image> ();
	}

	void Start () {
		if (PlayerPrefs.GetInt (NEED_FADEIN, 0) == 1) {
			PlayerPrefs.SetInt (NEED_FADEIN, 0);
			StartCoroutine (StartDecrease ());
		}
	}

	public void StartFadeIn () {
		StartCoroutine (StartIncrease ());
	}

	// Ten steps of 0.1 alpha; the image blocks clicks while it fades.
	IEnumerator StartIncrease () {
		fadeImg.raycastTarget = true;
		for (int i = 1; i <= 10; i++) {
			setAlpha (i * 0.1f);
			yield return new WaitForSeconds (fadeTime / 10);
		}
		PlayerPrefs.SetInt (NEED_FADEIN, 1);
		SceneManager.LoadScene ("game");
	}

	IEnumerator StartDecrease () {
		fadeImg.raycastTarget = true;
		for (int i = 9; i >= 0; i--) {
			setAlpha (i * 0.1f);
			yield return new WaitForSecondsRealtime (fadeTime / 10);
		}
		fadeImg.raycastTarget = false;
	}

	void setAlpha (float alpha) {
		Color color = fadeImg.color;
		color.a = alpha;
		fadeImg.color = color;
	}
}
