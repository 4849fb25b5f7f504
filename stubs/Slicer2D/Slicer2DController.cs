// Stand-in for the Slicer2D asset: its mouse slicer component, kept only for its line settings.
using UnityEngine;

public class Slicer2DController : MonoBehaviour
{
    public float lineWidth = 1;
    public float dashLineLength = 0.2f;
    public float dashLineGap = 0.1f;
}
