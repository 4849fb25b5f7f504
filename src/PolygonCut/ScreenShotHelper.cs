/*
 * Captures a screenshot of the current level and then moves on to the next level. go speeds up
 * time and freezes every 2D body so the scene holds still. After a two-second delay it hides the
 * listed UI objects and writes a PNG named after the level resource into a folder under
 * Application.dataPath. A second delayed call moves the game to the next level.
 */
using UnityEngine;

namespace PolygonCut
{
    public class ScreenShotHelper : MonoBehaviour
    {
        public GameObject[] UIs;
        public bool screen;
        // Start is called before the first frame update
        void Start()
        {
            if (screen) go();
        }
        
        public void go()
        {
            Time.timeScale = 10.0f;
            string levelName = LevelDes.instance.levelResName;
           
            var all = FindObjectsOfType<Rigidbody2D>();
            for(int i=0;i<all.Length;i++)
            {
                all[i].bodyType = RigidbodyType2D.Static;
            }
            
            
            // The delay runs while timeScale is 10, and the screenshot file is written at the end
            // of the frame in which it is requested.
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(2.0f,() => {
                string p = getPath();

                hideUIs();
                ScreenCapture.CaptureScreenshot(p + "/" + levelName +".png");
                
            }));
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(2.0f, () => {
                GameController.Instance.GotoNextLevel();
            }));
        }

        public string getPath()
        {
            string path = Application.dataPath + "/Resources/PolygonCut/LevelScreenShots";
            return path;
        }
        
        public void hideUIs()
        {
            foreach(var go in UIs)
            {
                go.SetActive(false);
            }
        }
    }
}
