/*
 * Drives the level goal object. It picks a character style, shows entry effects when the game
 * initialises, reports when something reaches it, and plays win effects before removing itself.
 * Messages carry the flow: Awake registers for the init and meet messages, OnTriggerEnter2D sends
 * the meet message, and OnDestroy unregisters. A character tag counts as reaching the goal, and so
 * does a name containing targetName when allowObstacleWin is set. The sprite renderer is looked up
 * lazily from a child named Sprite.
 */
using System;
using System.Linq;
using UnityEngine;

namespace PolygonCut {
    public class Target : MonoBehaviour {

        public GameObject effectTargetShow;
        public GameObject effectTargetShow2;
        public GameObject effectTargetHide;
        public GameObject effectTargetBomb;
        public GameObject effectTargetBomb2;
        public GameObject effectTargetBombBamboo;

        public Sprite drumsticRes;
        public const string targetTagName = "Character";

        private const string targetName = "CutYellowObstacle";

        CharacterStyle style;

        SpriteRenderer spriteRenderer;

        /// <summary>
        /// Finds the child named Sprite on first access and caches its renderer for every later
        /// use.
        /// </summary>
        SpriteRenderer spriteRendererProperty {
            get {
                if (spriteRenderer == null) {
                    spriteRenderer = transform.Find("Sprite").GetComponent<SpriteRenderer>();
                }

                return spriteRenderer;
            }

            set {
                spriteRenderer = value;
            }

        }

        /// <summary>
        /// Makes onCharacterMeetTarget play its effects only once, even if the meet message arrives
        /// again.
        /// </summary>
        private bool needPlayTargetAniOnCharacterMeetTarget = true;

        private void Awake() {
            MessageRegister();
            initStyle();
        }

        void onInitGame(EasyMessageSystem.EventMessage msg) {
            show();
        }
         
        void Start() {
            switch (style) {
                case CharacterStyle.Lion:
                   
                    InitDrumstic();
                    break;
                default:
                    break;
            }
        }
        void initStyle() {
            var characterIndex = -1;
            // A daily challenge takes the index from today's group. Any other mode takes the
            // number before the first underscore of the level string, so "3_12" gives 3.
            if (GameDataManager.instance.getLevelType() == (int)LevelDes.LevelType.DailyChallenge) {
                characterIndex = DailyChallengeLevelGroupToSkin.getSkinIndexViaLevelGroup(DailyChallengeDataManager.Instance.TodayGroup);
            }
            else {
                var levelAndChapter = GameDataManager.instance.getLevelForGameScene();
                var part = levelAndChapter.Split('_');
                characterIndex = int.Parse(part[0]);
            }
            // Both the case and the default set Lion, so every index ends up as the Lion style.
            switch (characterIndex) {
                case 1:
                    style = CharacterStyle.Lion;
                    break;

                default:
                    style = CharacterStyle.Lion;
                    break;

            }
        }

        void InitDrumstic() {
            
            spriteRendererProperty.sprite = drumsticRes;
        }

        public void correctStyle(SpriteRenderer sr)
        {
            switch (style)
            {
                case CharacterStyle.Lion:
                    sr.sprite = drumsticRes;
                    break;
                default:
                    break;
            }
        }

        void OnTriggerEnter2D(Collider2D other) {
            //发送结算消息
            if (targetTagName.Equals(other.gameObject.tag) ||
                (GameController.Instance.allowObstacleWin && other.gameObject.name.Contains(targetName)))
            {
                // This object also listens for this message, so sending it runs
                // onCharacterMeetTarget here as well as in any other listeners.
                EasyMessageSystem.EventManager.instance.notify("character_meet_targer");
            }
        }

        public void show() {
            // The real sprite stays hidden while the two entry effects play, and comes back when
            // they are destroyed 1.5 s later.
            spriteRendererProperty.enabled = false;
            GameObject effectForTarget = GameObject.Instantiate(effectTargetShow);
            effectForTarget.transform.position = transform.position;
            GameObject effectForTarget2 = GameObject.Instantiate(effectTargetShow2);
            Vector3 position = transform.position;
            // The second effect's image gets the same style sprite as the target.
            correctStyle(effectForTarget2.transform.Find("img").GetComponent<SpriteRenderer>());
            position.y -= 0.044089f;
            effectForTarget2.transform.position = position;
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(1.5f, () =>
            {
                GameObject.Destroy(effectForTarget);
                GameObject.Destroy(effectForTarget2);
                spriteRendererProperty.enabled = true;
            }));
        }

        void onCharacterMeetTarget(EasyMessageSystem.EventMessage msg) {

            // The flag is cleared before any effect is created, so a message sent during this call
            // does not replay the effects.
            if (!this.needPlayTargetAniOnCharacterMeetTarget) {
                return;
            }

            this.needPlayTargetAniOnCharacterMeetTarget = false;

            GameObject effectObj = GameObject.Instantiate(effectTargetHide);
            effectObj.transform.position = transform.position;

            correctStyle(effectObj.transform.Find("Position").Find("Img").GetComponent<SpriteRenderer>());

            // The burst effect depends on style: BasketBall and Panda have their own effects, and
            // all other styles use effectTargetBomb.
            GameObject effectTarget = null;
            if (this.style == CharacterStyle.BasketBall) {
                effectTarget = GameObject.Instantiate(effectTargetBomb2);
            }
            else if(style == CharacterStyle.Panda) {
                effectTarget = GameObject.Instantiate(effectTargetBombBamboo);
            }
            else {
                effectTarget = GameObject.Instantiate(effectTargetBomb);
            }

            Vector3 position = transform.position;
            // The burst is raised 0.2 units above the target.
            position.y += 0.2f;

            effectTarget.transform.position = position;

            spriteRendererProperty.enabled = false;

            // After 3 s the effects and the target itself are destroyed, which runs OnDestroy and
            // unregisters both listeners.
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(3.0f, () => {
                GameObject.Destroy(effectObj);
                GameObject.Destroy(effectTarget);
                GameObject.Destroy(this.gameObject);
            }));

            AudioManager.Instance.PlayAudioEffect("win");
        }

        void MessageRegister() {
            EasyMessageSystem.EventManager.instance.register("gamecontroller_init_game", onInitGame);
            EasyMessageSystem.EventManager.instance.register("character_meet_targer", onCharacterMeetTarget);
        }

        void MessageUnRegister() {
            EasyMessageSystem.EventManager.instance.unregister("gamecontroller_init_game", onInitGame);
            EasyMessageSystem.EventManager.instance.unregister("character_meet_targer", onCharacterMeetTarget);
        }

        void OnDestroy() {
            MessageUnRegister();
        }
    }
}
