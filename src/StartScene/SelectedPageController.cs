using UnityEngine;

namespace StartScene
{
    /// <summary>
    /// On the selected page, whose children are the chapter page (0) and the level page (1).
    /// </summary>
    public class SelectedPageController : Singleton<SelectedPageController>
    {
        /// <summary>
        /// Opens the level page of the chapter saved in "CurrentChapterIndex", tinted as
        /// UICanvasManager tints a level page.
        /// </summary>
        public void EnterLevelPanel()
        {
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            int chapterIndex = CustomPlayerPrefs.GetInt("CurrentChapterIndex");
            SkinColor color = SkinColor.Blue;
            if (chapterIndex == 2)
                color = SkinColor.Yellow;
            else if (chapterIndex == 3)
                color = SkinColor.Red;
            else if (chapterIndex == 4)
                color = SkinColor.Green;
            else if (chapterIndex == 11)
                color = SkinColor.Purple;
            UICanvasManager.Instance.ChangeSkinColor(color);
        }
    }
}
