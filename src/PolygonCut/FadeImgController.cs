/*
 * Fades a full-screen Image between scenes. StartFadeIn raises alpha to opaque, stores a flag in
 * PlayerPrefs and loads the CutGame scene. When this object starts in the new scene, the flag
 * triggers StartFadeAway, which lowers alpha, clears the flag and, in hint mode, shows the
 * tutorial line. The image blocks raycasts while fading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PolygonCut;

namespace PolygonCut
{

public class FadeImgController : MonoSingleton<FadeImgController>
{

    private Image fadeImg;
    /// <summary>
    /// The total length of each fade, split into ten equal steps.
    /// </summary>
    private float fadeTime = 0.1f;
    /// <summary>
    /// The PlayerPrefs key that carries the fade-in request across the scene load.
    /// </summary>
    public const string NEED_FADEIN = "NeedFadeIn";

    public override void Init()
    {
        base.Init();
        fadeImg = GetComponent<Image>();
    }

    void Start()
    {
        if (PlayerPrefs.GetInt(NEED_FADEIN, 0) == 1)
        {
            StartFadeAway();
        }
    }

    void Update()
    {

    }

    public void StartFadeIn()
    {
        // The coroutine is started by its method name as a string, so renaming StartIncrease or
        // StartDecrease breaks these calls without a compile error.
        StartCoroutine("StartIncrease", fadeTime);
    }

    public void StartFadeAway()
    {
        StartCoroutine("StartDecrease", fadeTime);
    }

    private IEnumerator StartIncrease(float fadetime)
    {
        // Time is unpaused first because these steps wait in scaled time and would never finish at
        // a timeScale of 0.
        Time.timeScale = 1;
        Color colorTemp = fadeImg.color;
        colorTemp.a = 0;
        fadeImg.color = colorTemp;
        fadeImg.raycastTarget = true;
        // Ten steps of 0.1 bring alpha from 0 to about 1. With fadetime 0.1 each step waits 0.01
        // seconds.
        for (int i = 0; i < 10; i++)
        {
            Color color = fadeImg.color;
            color.a = color.a + 0.1f;
            fadeImg.color = color;
            float eachTime = fadetime / 10;
            yield return new WaitForSeconds(eachTime);
        }
        PlayerPrefs.SetInt(NEED_FADEIN, 1);
        SceneManager.LoadScene("CutGame");
    }

    private IEnumerator StartDecrease(float fadetime)
    {
        // In hint mode the game stays paused while the screen fades. The waits use real time so
        // the fade still advances at a timeScale of 0.
        if (GameController.Instance.useHint)
        {
            Time.timeScale = 0;
        }
        Color colorTemp = fadeImg.color;
        colorTemp.a = 1;
        fadeImg.color = colorTemp;
        fadeImg.raycastTarget = true;
        for (int i = 0; i < 10; i++)
        {
            Color color = fadeImg.color;
            color.a = color.a - 0.1f;
            fadeImg.color = color;
            yield return new WaitForSecondsRealtime(fadetime / 10);
        }
        // Unpauses and stops blocking clicks once the image is clear. The flag is reset so a later
        // scene load without a fade-in does not fade away.
        Time.timeScale = 1;
        fadeImg.raycastTarget = false;

        PlayerPrefs.SetInt(NEED_FADEIN, 0);

        if (GameController.Instance.useHint)
        {
            // A positive delay defers the tutorial line through a coroutine; otherwise it is shown
            // immediately.
            if (TutorialController.Instance.delayTime > 0)
            {
                StartCoroutine(ShowTutorialLine());
            }
            else
            {
                TutorialController.Instance.isStatic = true;
                TutorialController.Instance.SetVisible(0);
            }
        }
    }

    /// <summary>
    /// Waits in scaled time, which runs because timeScale was set back to 1 before this starts.
    /// </summary>
    IEnumerator ShowTutorialLine()
    {
        yield return new WaitForSeconds(TutorialController.Instance.delayTime);
        TutorialController.Instance.isStatic = true;
        TutorialController.Instance.SetVisible(0);
    }
}

}
