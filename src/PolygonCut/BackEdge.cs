/*
 * Empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace PolygonCut
{
    public class BackEdge : MonoBehaviour
    {
    }
}
