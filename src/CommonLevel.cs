using UnityEngine;

/// <summary>
/// Root of a common (or daily challenge) line level prefab.
/// </summary>
public class CommonLevel : MonoBehaviour {
	public TutorialSetting tutorialSetting;
}
