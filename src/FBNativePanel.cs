/*
 * Holds the text, image and button fields for a native-ad panel that persists across scene loads,
 * and shows or hides it by toggling the panel object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FBNativePanel : MonoBehaviour
{
    public static FBNativePanel instance;
    public GameObject panel;
    public Text title;
    public Text socialContext;
    public Image coverImage;
    public Image iconImage;
    public Text callToAction;
    public Button callToActionButton;
    [HideInInspector]
    public bool didAdsLoaded;

    void Start()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void show()
    {
        panel.SetActive(true);
    }

    public void hide()
    {
        panel.SetActive(false);
    }

    public void LoadAd()
    {
       
    }

    void Awake()
    {
        // Awake runs before Start, so a copy loaded with a later scene sees the earlier object's
        // instance and removes itself.
        if (instance != null)
        {
            DestroyImmediate(gameObject);
        }
        didAdsLoaded = false;
    }

}
