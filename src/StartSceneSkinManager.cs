/*
 * Singleton that caches this object's Camera and reads the saved chapter index (default 1) in
 * Start. It re-reads the index each frame so currentChapterIndex follows later changes in
 * CustomPlayerPrefs.
 */
using StartScene;
using UnityEngine;
using UnityEngine.UI;

public class StartSceneSkinManager : Singleton<StartSceneSkinManager>
{
    private Camera cameraComponent;

    private int currentChapterIndex;
    
    public Image backgroundImg;
    public Image topBar;
    public Image chapterBar;
    public Image levelBar;
    public Image starBar;

    void Start()
    {
        currentChapterIndex = CustomPlayerPrefs.GetInt("CurrentChapterIndex", 1);

        cameraComponent = GetComponent<Camera>();
    }
    
    void Update()
    {
        if (currentChapterIndex != CustomPlayerPrefs.GetInt("CurrentChapterIndex", 1))
        {
            currentChapterIndex = CustomPlayerPrefs.GetInt("CurrentChapterIndex", 1);
        }
    }
}
