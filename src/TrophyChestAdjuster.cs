using UnityEngine;

public class TrophyChestAdjuster : MonoBehaviour
{
    public GameObject bar;
    public float offsetY = 133;
    void Start()
    {
        // On iPhone X the panel moves down offsetY units, the bar moves up by the same amount, and
        // the bar grows by 20%.
        if (GlobalConfig.IS_IPHONEX)
        {
            GetComponent<RectTransform>().anchoredPosition += new Vector2(0, -offsetY);
            bar.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, offsetY);
            bar.transform.localScale *= 1.2f;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
