using UnityEngine;

/// <summary>
/// The subscription popup. One object is kept across scenes (a later copy destroys itself), so a
/// popup asked for while leaving a scene, and the once-per-login flag, survive the scene change.
/// </summary>
public class GameSubsUI : MonoBehaviour {
	public static GameSubsUI instance;
	const string POPUP_DATE = "SubsPopupDate";
	const string YEARLY = "com.line.physics.collection.yearly";

	public GameObject panel;

	[HideInInspector]
	public bool NeedShowInStartScene;
	[HideInInspector]
	public bool DidThisTimeLoginShowSubsUI;

	void Awake() {
		if (instance != null) {
			DestroyImmediate(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// byPlayer is true when the player opened it (shop/chest button, locked slice chapter); an
	/// automatic popup counts as this login's popup.
	/// </summary>
	public void SetUIVisiable(bool visible, bool byPlayer) {
		panel.SetActive(visible);
		if (visible && !byPlayer) {
			DidThisTimeLoginShowSubsUI = true;
		}
	}

	public bool NeedPopupWhenWinDialogClose() {
		return GlobalConfig.CAN_SUBS && !SubsManager.instance.DidSubValid(YEARLY) && !DidThisTimeLoginShowSubsUI;
	}

	public bool NeedPopupBecauseFirstTimeLoginEveryDay() {
		return GlobalConfig.CAN_SUBS && !SubsManager.instance.DidSubValid(YEARLY)
			&& CustomPlayerPrefs.GetString(POPUP_DATE, "") != GameDataManager.getDateString();
	}

	public void SetPopupWhenPlayLoginDate(string date) {
		CustomPlayerPrefs.SetString(POPUP_DATE, date);
	}
}
