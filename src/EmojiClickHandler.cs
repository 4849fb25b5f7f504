/*
 * Turns a UI click into a NoticePanelController message sent to this object and its ancestors.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EmojiClickHandler : MonoBehaviour,IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        this.SendMessageUpwards("NoticePanelController");
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
