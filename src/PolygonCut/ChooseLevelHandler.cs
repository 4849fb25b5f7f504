/*
 * Clicking a level button removes all letters from the clicked object's name, so "Level12" becomes
 * "12", stores that as the level resource name and loads CutGame.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace PolygonCut
{
    public class ChooseLevelHandler : MonoBehaviour,IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            string s = Regex.Replace(eventData.pointerPress.name, @"[A-Za-z]+", string.Empty);
            LevelDes.instance.levelResName = s;
            SceneManager.LoadScene("CutGame");
        }
    }
}
