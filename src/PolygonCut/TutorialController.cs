/*
 * Runs a step-by-step cutting tutorial built from child objects. Each child of the first child is
 * a line with start, end and finger children. Init reads these lines into drawLines and hides
 * them. Each cut hides the lines and starts a wait from durationTime; a cut comes from the
 * cut_once_in_tutorial message, or from a tap while a line is shown. When the wait ends, the next
 * line appears, time freezes and a finger loops along it. index moves forward once per cut, so
 * durationTime needs one entry per cut taken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PolygonCut
{
    public class TutorialController : MonoSingleton<TutorialController>
    {
        [Header("开始延迟时间")]
        public float delayTime;
        [Header("暂停时间")]
        public float[] durationTime;
        public Pair2f[] drawLines;
        private Transform[] lines;
        private int index = 0;
        [HideInInspector]
        public bool isStatic = false;
        [HideInInspector]
        public bool cutOnce = false;
        [HideInInspector]
        public bool noTutorial = false;
        GameObject finger;
        
        public override void Init()
        {
            base.Init();
            EasyMessageSystem.EventManager.instance.register("cut_once_in_tutorial", OnCutOnce);
            
            // With no children, noTutorial is set and the method returns before lines is filled.
            if (transform.childCount == 0)
            {
                noTutorial = true;

                return;
            }
            noTutorial = false;

            isStatic = false;
            lines = new Transform[transform.GetChild(0).childCount];
            // Any drawLines set in the inspector are replaced by the local start and end positions
            // read from the scene.
            drawLines = new Pair2f[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i] = transform.GetChild(0).GetChild(i);
                Vector2f startPoint = new Vector2f(lines[i].GetChild(0).localPosition);
                Vector2f endPoint = new Vector2f(lines[i].GetChild(1).localPosition);
                drawLines[i] = new Pair2f(startPoint, endPoint);
            }
            
            SetInvisible();
        }

        /// <summary>
        /// The null default lets Update call this directly as well as the message system.
        /// </summary>
        private void OnCutOnce(EasyMessageSystem.EventMessage msg = null)
        {
            SetInvisible();
            cutOnce = true;
            StartCoroutine(StartTutorial());
        }

        /// <summary>
        /// 不显示
        /// </summary>
        void SetInvisible()
        {
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i].GetComponent<TutorialLine>().enabled = false;
                lines[i].GetChild(2).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 显示第几条线
        /// </summary>
        /// <param name="index">序号</param>
        public void SetVisible(int index)
        {
            // Time is frozen even when index is out of range. The finger tween ignores time scale,
            // and StartTutorial later sets timeScale back to 1.
            Time.timeScale = 0;
            if (index < drawLines.Length)
            {
                lines[index].GetComponent<TutorialLine>().enabled = true;
                StartMoveAnim(index);
            }
        }
        private void StartMoveAnim(int index)
        {
            if (index >= lines.Length)
                return;
            finger = lines[index].GetChild(2).gameObject;
            finger.SetActive(true);

            // Moves the finger to the end point over 1.5 s of real time, then calls FadeAway on
            // this object.
            iTween.MoveTo(finger, iTween.Hash(
             "position", lines[index].GetChild(1),
             "time", 1.5f,
             "loopType", iTween.LoopType.none,
             "ignoretimescale", true,
             "oncomplete", "FadeAway",
             "oncompletetarget", gameObject,
             "easeType", iTween.EaseType.linear));
        }

        private void FadeAway()
        {
            StartCoroutine(StartMoveAnimAgain());
        }

        IEnumerator StartMoveAnimAgain() {
            // Remembers the step that started this loop. If a cut moves index on during the 0.5 s
            // real-time pause, the loop stops instead of restarting.
            int currentIndex = index; 
            finger.SetActive(false);
            finger.transform.position = lines[index].GetChild(0).position;
            yield return new WaitForSecondsRealtime(0.5f);
            if (currentIndex == index)
                StartMoveAnim(index);
        }

        void Update()
        {
            if (!GameController.Instance.useHint)
                return;
            // A tap that is not over UI counts as a cut only while a line is shown (isStatic) and
            // steps remain.
            if (InputManager.GetTouchDown(0)
                && !InputManager.IsPointerOverUI()
                && durationTime.Length > 0
                && index < drawLines.Length
                && isStatic)
            {
                OnCutOnce();
                
            }
                
        }

        IEnumerator StartTutorial()
        {
            isStatic = false;
            // WaitForSeconds uses scaled time, so timeScale has to be 1 again before the wait or
            // it would never finish.
            Time.timeScale = 1.0f;
            yield return new WaitForSeconds(durationTime[index++]);
            if (index < drawLines.Length)
            {
                SetVisible(index);
                isStatic = true;
            }
        }

        private void OnDestroy()
        {
            EasyMessageSystem.EventManager.instance.unregister("cut_once_in_tutorial", OnCutOnce);
        }

    }
}
