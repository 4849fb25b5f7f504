/*
 * A click on the highlighted area, when TutorialController's noTutorial flag is set, clears that
 * flag and sends cut_once_in_tutorial once.
 */
using UnityEngine;
using StartScene;
using UnityEngine.UI;
using PolygonCut;
using EasyMessageSystem;

namespace PolygonCut {
public class ClickHighLightArea : MonoBehaviour {

    public void ClickArea () {
        if (TutorialController.Instance.noTutorial) {
            TutorialController.Instance.noTutorial = false;
            EventManager.instance.notify("cut_once_in_tutorial", null);
        }
    }
}

}
