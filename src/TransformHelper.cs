using UnityEngine;

public static class TransformHelper {
    /// <summary>
    /// Depth-first search of all descendants, inactive ones too. Null if no child has the name.
    /// </summary>
    public static Transform FindChildByName(this Transform parent, string name) {
        foreach (Transform child in parent) {
            if (child.name == name) {
                return child;
            }
            Transform found = child.FindChildByName(name);
            if (found != null) {
                return found;
            }
        }
        return null;
    }
}
