using UnityEngine;

/// <summary>
/// Scene object holding shared sprite prefabs, such as the dot GameSlider draws its track with.
/// </summary>
public class FixSprite : MonoBehaviour
{
    public static FixSprite instance;

    public GameObject SliderPathPoint;

    private void Awake()
    {
        instance = this;
    }
}
