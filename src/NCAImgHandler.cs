/*
 * Opens the chapter page through the UICanvasManager singleton whenever this UI element is
 * clicked.
 */
using StartScene;
using UnityEngine;
using UnityEngine.EventSystems;

public class NCAImgHandler : MonoBehaviour,IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
     UICanvasManager.Instance.ShowChapterPage();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
