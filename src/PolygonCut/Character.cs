/*
 * Drives the player character of a physics level. It chooses a skin style, shows the matching
 * child object and animator, and turns its vertical speed each frame into scared, standby or sad
 * animations and rate-limited shout sounds. It listens on EventManager for game events. The body
 * stays a trigger until the first drawn line finishes, then becomes dynamic with drag from
 * Adjustment.instance. Hitting GameController's edge collider raises character_meet_edges, whose
 * handler spawns a burst effect, plays a fail sound and destroys the object; OnDestroy then
 * unregisters every handler.
 */
using UnityEngine;
using System.Collections;
using EasyMessageSystem;

namespace PolygonCut
{
    public class Character : MonoBehaviour
    {

        public GameObject effectCharacterBomb;
        public GameObject effectCharacterBomb2;
        public GameObject effectCharacterBomb3;
        public GameObject effectCharacterBombPanda;

        public Sprite basketballRes;

        [HideInInspector]
        public Rigidbody2D rigidbody2D;
        public CharacterStyle style;
        /// <summary>
        /// Thresholds on the absolute vertical velocity: above 5 a shout may play, and above 3 the
        /// scared expression starts.
        /// </summary>
        public const float scareySoundVelocity = 5f;
        public const float scareyExpVelocity = 3f;
        /// <summary>
        /// Minimum gap between shouts, compared against Timestamp.getTimestamp() divided by 1000;
        /// -1 means no shout has played yet.
        /// </summary>
        const long shoutTimeSpan = 3;
        private long lastShoutTime = -1;
        /// <summary>
        /// Set in Start only for Face, Monkey and Panda, and only when the matching daily challenge
        /// reward is unlocked; it gates both the scared expression and the shout.
        /// </summary>
        private bool canPlayScarey = false;
        /// <summary>
        /// Standby clip names picked at random by playCommonExp.
        /// </summary>
        private string[] faceStandbyExpNames = new string[]
        {
            "Ai_Body_Standby"
        };

        private string[] pandaStandbyExpNames = new string[]
        {
            "Ai_Panda_1",
            "Ai_Panda_2"
        };

        private string[] lionStandbyExpNames = new string[]
        {
           "Ai_Lion",
           "Ai_Lion_1"
        };

        public SpriteRenderer faceDress;
        public SpriteRenderer monkeyDress;
        public SpriteRenderer pandaDress;
        private Animator faceAnimator;
        private GameObject faceObj;

        private Animator monkeyAnimator;
        private GameObject monkeyObj;

        private Animator pandaAnimator;
        private GameObject pandaObj;

        private Animator lionAnimator;
        private GameObject lionObj;

        /// <summary>
        /// isMoving marks that the body was last seen moving, so stopping triggers the sad
        /// expression once. isScareying latches the scared expression so it is not restarted every
        /// frame. isStandByChecker stops a second standby coroutine from starting.
        /// </summary>
        private bool isMoving = false;
        private bool isScareying = false;
        private bool isStandByChecker = false;
        private bool isWin = false;

        /// <summary>
        /// While true, the standby coroutine keeps replaying idle clips; stopping, or reaching the
        /// target, clears it, which ends that loop.
        /// </summary>
        private bool isCommonExp = true;

        /// <summary>
        /// The style is chosen here, before Start reads it to enable the matching child object.
        /// </summary>
        private void Awake()
        {
            rigidbody2D = GetComponent<Rigidbody2D>();
            initStyle();
            EventManager.instance.register("gamecontroller_init_game", onInitGame);
            EventManager.instance.register("gamecontroller_win", onWin);
            EventManager.instance.register("character_meet_targer", onCharacterMeetTarget);
            EventManager.instance.register("character_meet_edges", onMeetEdges);
            EventManager.instance.register("gamecontroller_player_first_line_finish", onFirstLineFinish);
        }

        void onInitGame(EventMessage msg)
        {

        }

        /// <summary>
        /// Until the first line is finished the collider is a trigger. From here on the character
        /// collides and falls under physics.
        /// </summary>
        void onFirstLineFinish(EventMessage msg)
        {
            GetComponent<CircleCollider2D>().isTrigger = false;
            rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            setRigidbody();
        }

        /// <summary>
        /// Each branch enables one child object and its Animator. BasketBall has no Animator, and
        /// the animation methods below have no BasketBall case. A standby coroutine is started for
        /// every style.
        /// </summary>
        void Start()
        {
            switch (style)
            {
                case CharacterStyle.Face:
                    initFace();
                    if (DailyChallengeDataManager.Instance.isRewardUnlock(1))
                    {
                        canPlayScarey = true;
                    }
                    break;
                case CharacterStyle.Monkey:
                    initMonkey();
                    if (DailyChallengeDataManager.Instance.isRewardUnlock(2))
                    {
                        canPlayScarey = true;
                    }
                    break;
                case CharacterStyle.BasketBall:
                    initBasketBall();
                    break;
                case CharacterStyle.Panda:
                    initPanda();
                    if (DailyChallengeDataManager.Instance.isRewardUnlock(3))
                    {
                        canPlayScarey = true;
                    }
                    break;
                case CharacterStyle.Lion:
                    InitLion();
                    break;
            }
            StartCoroutine(standByChecker());
        }

        /// <summary>
        /// Reads the preset currently published by AdjustmentManager, so a preset must be set
        /// before the first line finishes.
        /// </summary>
        public void setRigidbody()
        {
            rigidbody2D.drag = Adjustment.instance.characterLinearDrag;
            rigidbody2D.angularDrag = Adjustment.instance.characterAngularDrag;
        }

        /// <summary>
        /// For daily challenge levels (level type 1) the skin index comes from today's level group.
        /// Otherwise it is parsed from the level name. The index is then overwritten before the
        /// switch.
        /// </summary>
        private void initStyle()
        {
            int index = -1;
            if (GameDataManager.instance.getLevelType() == 1)
            {
                index = DailyChallengeLevelGroupToSkin.getSkinIndexViaLevelGroup(DailyChallengeDataManager.Instance.TodayGroup);
            }
            else
            {
                // The text before the first '_' must be an integer, or int.Parse throws a
                // FormatException.
                string level = GameDataManager.instance.getLevelForGameScene();
                string[] temp = level.Split('_');
                index = int.Parse(temp[0]);
            }
            // The slicing game plays the Lion only, as its Target does for every index.
            index = 5;
            switch (index)
            {
                case 1:
                    {
                        //小脸
                        style = CharacterStyle.Face;
                        break;
                    }
                case 2:
                    {
                        //猴子
                        style = CharacterStyle.Monkey;
                        break;
                    }
                case 3:
                    {
                        //球
                        style = CharacterStyle.BasketBall;
                        break;
                    }
                case 4:
                    {
                        //熊猫
                        style = CharacterStyle.Panda;
                        break;
                    }
                default:
                    {
                        //狮子
                        style = CharacterStyle.Lion;
                        break;
                    }
            }
        }

        /// <summary>
        /// The shared Sprite child is hidden because the Face child draws the character.
        /// </summary>
        private void initFace()
        {
            transform.Find("Sprite").gameObject.SetActive(false);
            faceObj = transform.Find("Face").gameObject;
            faceObj.SetActive(true);

            faceAnimator = faceObj.GetComponent<Animator>();
        }

        private void initMonkey()
        {
            transform.Find("Sprite").gameObject.SetActive(false);
            monkeyObj = transform.Find("Monkey").gameObject;
            monkeyObj.SetActive(true);

            monkeyAnimator = monkeyObj.GetComponent<Animator>();
            // The hat lookup is used only for a positive main level index. Its result is assigned
            // directly, so a null hat clears the dress sprite.
            LevelDes level = LevelDes.instance;
            if (level.mainLevelIndex > 0)
            {
                monkeyDress.sprite = getHatSprite(level.mainLevelIndex);
            }
        }

        private void initPanda()
        {
            transform.Find("Sprite").gameObject.SetActive(false);
            pandaObj = transform.Find("Panda").gameObject;
            pandaObj.SetActive(true);

            pandaAnimator = pandaObj.GetComponent<Animator>();
            LevelDes level = LevelDes.instance;
            if (level.mainLevelIndex > 0)
            {
                pandaDress.sprite = getHatSprite(level.mainLevelIndex);
            }
        }

        private void InitLion()
        {
            transform.Find("Sprite").gameObject.SetActive(false);
            lionObj = transform.Find("Lion").gameObject;
            lionObj.SetActive(true);

            lionAnimator = lionObj.GetComponent<Animator>();
        }

        /// <summary>
        /// Unlike the other styles, this one keeps the shared Sprite child and only swaps its
        /// sprite. A found hat replaces the ball image, and a null result keeps basketballRes.
        /// </summary>
        private void initBasketBall()
        {
            Transform spriteBasketball = transform.Find("Sprite");
            spriteBasketball.GetComponent<SpriteRenderer>().sprite = basketballRes;
            Sprite hatSprite = getHatSprite(LevelDes.instance.mainLevelIndex);
            if (hatSprite != null)
            {
                spriteBasketball.GetComponent<SpriteRenderer>().sprite = hatSprite;
            }
            //匹配球的舞台大小
            spriteBasketball.localScale = Vector3.one * 0.38f;
        }

        /// <summary>
        /// Nothing reacts after a win. Speeds of 0.5 or less count as standing still.
        /// </summary>
        void Update()
        {
            if (isWin)
            {
                return;
            }
            if (Vector2.Distance(rigidbody2D.velocity, Vector2.zero) > 0.5f)
            {
                // A fast fall such as a y speed of 6 passes both this check and the scared check
                // below, while a y speed of 4 gives only the scared expression.
                if (Mathf.Abs(rigidbody2D.velocity.y) > scareySoundVelocity)
                {
                    playScareySound();
                }
                if (Mathf.Abs(rigidbody2D.velocity.y) > scareyExpVelocity)
                {
                    // The latch makes the scared clip start once per fast stretch instead of
                    // restarting every frame.
                    if (!isScareying)
                    {
                        isScareying = true;
                        playScareyExp();
                    }
                }
                else
                {
                    // Slowing to a y speed of 3 or less releases the latch. If standby had been
                    // stopped by an earlier halt, the idle clip and the standby loop come back.
                    // The standby loop is restarted only when none is running.
                    isScareying = false;
                    if (!isCommonExp)
                    {
                        isCommonExp = true;
                        playCommonExp();
                        if (!isStandByChecker)
                        {
                            StartCoroutine(standByChecker());
                        }
                    }
                    isMoving = true;
                }
            }
            else if (isMoving)
            {
                isMoving = false;
                suddenlyStillness();
            }
        }

        /// <summary>
        /// Waits 5 seconds, then replays an idle clip every 5 seconds for as long as isCommonExp
        /// stays true. The flag lets Update start a new checker once this one ends.
        /// </summary>
        private IEnumerator standByChecker()
        {
            isStandByChecker = true;
            yield return new WaitForSeconds(5f);
            while (isCommonExp)
            {
                Log.i("standByChecker isCommonExp");
                playCommonExp();
                yield return new WaitForSeconds(5f);
            }
            isStandByChecker = false;
            Log.i("standByChecker Finish");
        }

        void onWin(EventMessage ms)
        {
            isWin = true;
        }

        /// <summary>
        /// Clearing isCommonExp ends the standby loop at its next wake, so it does not replace the
        /// win clip.
        /// </summary>
        void onCharacterMeetTarget(EventMessage msg)
        {
            isCommonExp = false;
            playWinExp();
        }

        /// <summary>
        /// After a win the character is not destroyed when it touches the edges.
        /// </summary>
        void onMeetEdges(EventMessage ms)
        {
            if (isWin)
            {
                return;
            }
            bombEffect();
        }

        /// <summary>
        /// Lion and any other style fall through to the same effect prefab as Face. Destroy also
        /// triggers OnDestroy, which unregisters the event handlers.
        /// </summary>
        void bombEffect()
        {
            GameObject effectBomb = null;
            switch (style)
            {
                case CharacterStyle.Face:
                    effectBomb = Instantiate(effectCharacterBomb);
                    break;
                case CharacterStyle.Monkey:
                    effectBomb = Instantiate(effectCharacterBomb3);
                    break;
                case CharacterStyle.BasketBall:
                    effectBomb = Instantiate(effectCharacterBomb2);
                    break;
                case CharacterStyle.Panda:
                    effectBomb = Instantiate(effectCharacterBombPanda);
                    break;
                default:
                    effectBomb = Instantiate(effectCharacterBomb);
                    break;
            }
            effectBomb.transform.position = transform.position;
            AudioManager.Instance.PlayAudioEffect("fail", 1f);
            Destroy(gameObject);
        }

        /// <summary>
        /// Clearing isCommonExp stops the standby loop, so the sad clip stays until the character
        /// moves again.
        /// </summary>
        private void suddenlyStillness()
        {
            Log.i("suddenlyStillness");
            playSadExp();
            isCommonExp = false;
        }

        /// <summary>
        /// Rebind resets the Animator before the clip is played. Random.Range with int arguments
        /// excludes its upper bound, so Panda and Lion each pick index 0 or 1.
        /// </summary>
        private void playCommonExp()
        {
            switch (style)
            {
                case CharacterStyle.Face:
                    faceAnimator.Rebind();
                    int randomFace = Random.Range(0, faceStandbyExpNames.Length);
                    string faceExp = faceStandbyExpNames[randomFace];
                    faceAnimator.Play(faceExp);
                    break;
                case CharacterStyle.Monkey:
                    monkeyAnimator.Rebind();
                    monkeyAnimator.Play("Ai_Monkey");
                    break;
                case CharacterStyle.Panda:
                    pandaAnimator.Rebind();
                    int randomPanda = Random.Range(0, 2);
                    string pandaExp = pandaStandbyExpNames[randomPanda];
                    pandaAnimator.Play(pandaExp);
                    break;
                case CharacterStyle.Lion:
                    lionAnimator.Rebind();
                    int randomLion = Random.Range(0, 2);
                    string lionExp = lionStandbyExpNames[randomLion];
                    lionAnimator.Play(lionExp);
                    break;
            }
        }

        /// <summary>
        /// Lion has a win clip here, but playScareyExp and playSadExp have no Lion case.
        /// </summary>
        private void playWinExp()
        {
            switch (style)
            {
                case CharacterStyle.Face:
                    faceAnimator.Play("Ai_Body_4");
                    break;
                case CharacterStyle.Monkey:
                    monkeyAnimator.Play("Ai_Monkey 3");
                    break;
                case CharacterStyle.Panda:
                    pandaAnimator.Play("Ai_Panda_4");
                    break;
                case CharacterStyle.Lion:
                    lionAnimator.Play("Ai_Lion_2");
                    break;
            }
        }

        /// <summary>
        /// Monkey uses a clip named with an underscore here, while its sad and win clips use a
        /// space.
        /// </summary>
        private void playScareyExp()
        {
            if (!canPlayScarey)
                return;
            switch (style)
            {
                case CharacterStyle.Face:
                    faceAnimator.Play("Ai_Body_Scarey");
                    break;
                case CharacterStyle.Monkey:
                    monkeyAnimator.Play("Ai_Monkey_Scarey");
                    break;
                case CharacterStyle.Panda:
                    pandaAnimator.Play("Ai_Panda_Scarey");
                    break;
            }
        }

        /// <summary>
        /// Every style shares one lastShoutTime. For example, with a last shout at 100, a reading
        /// of 103 is not more than 3, so nothing plays; at 104 the shout plays and 104 is stored.
        /// </summary>
        private void playScareySound()
        {
            if (!canPlayScarey)
                return;
            switch (style)
            {
                case CharacterStyle.Face:
                    if (lastShoutTime < 0 || Timestamp.getTimestamp() / 1000 - lastShoutTime > shoutTimeSpan)
                    {
                        AudioManager.Instance.PlayAudioEffect("shout1", 1f);
                        lastShoutTime = Timestamp.getTimestamp() / 1000;
                    }
                    break;
                case CharacterStyle.Monkey:
                    if (lastShoutTime < 0 || Timestamp.getTimestamp() / 1000 - lastShoutTime > shoutTimeSpan)
                    {
                        AudioManager.Instance.PlayAudioEffect("shout2", 1f);
                        lastShoutTime = Timestamp.getTimestamp() / 1000;
                    }
                    break;
                case CharacterStyle.Panda:
                    if (lastShoutTime < 0 || Timestamp.getTimestamp() / 1000 - lastShoutTime > shoutTimeSpan)
                    {
                        AudioManager.Instance.PlayAudioEffect("shout3", 1f);
                        lastShoutTime = Timestamp.getTimestamp() / 1000;
                    }
                    break;
            }
        }

        private void playSadExp()
        {
            switch (style)
            {
                case CharacterStyle.Face:
                    faceAnimator.Play("Ai_Body_5");
                    break;
                case CharacterStyle.Monkey:
                    monkeyAnimator.Play("Ai_Monkey 2");
                    break;
                case CharacterStyle.Panda:
                    pandaAnimator.Play("Ai_Panda_3");
                    break;
            }
        }

        /// <summary>
        /// Only the exact collider held by GameController.Instance.gameEdges counts as an edge; the
        /// notification reaches onMeetEdges through EventManager.
        /// </summary>
        void OnCollisionEnter2D(Collision2D other)
        {
            if (other.collider == GameController.Instance.gameEdges)
            {
                EventManager.instance.notify("character_meet_edges");
            }
        }

        /// <summary>
        /// While resting on either slider obstacle type, the speed is scaled by characterDecay on
        /// every physics step. With a decay of 0.9, ten contact steps leave about 0.35 of the
        /// speed.
        /// </summary>
        void OnCollisionStay2D(Collision2D other)
        {
            if (other.gameObject.GetComponent<SliderObstacle>() != null || other.gameObject.GetComponent<LineSliderObstacle>() != null)
            {
                if (Vector2.Distance(Vector2.zero, rigidbody2D.velocity) > 0f)
                {
                    rigidbody2D.velocity = rigidbody2D.velocity * Adjustment.instance.characterDecay;
                    rigidbody2D.angularVelocity = rigidbody2D.angularVelocity * Adjustment.instance.characterDecay;
                }
            }
        }

        /// <summary>
        /// Returns null when no skin ID exists for the chapter. Otherwise it loads from Resources,
        /// which also gives null if no sprite exists at that path.
        /// </summary>
        public Sprite getHatSprite(int mainLevelIndex)
        {
            string chapterHat = SkinShopDataManager.Instance.GetChapterSkinID(mainLevelIndex);
            if (chapterHat == null)
            {
                return null;
            }
            return Resources.Load<Sprite>("line_physics/hats/" + chapterHat);
        }

        /// <summary>
        /// Every handler registered in Awake is removed here, so the handlers do not remain
        /// registered with EventManager after the character is destroyed.
        /// </summary>
        void OnDestroy()
        {
            EventManager.instance.unregister("gamecontroller_init_game", onInitGame);
            EventManager.instance.unregister("gamecontroller_win", onWin);
            EventManager.instance.unregister("character_meet_edges", onMeetEdges);
            EventManager.instance.unregister("gamecontroller_player_first_line_finish", onFirstLineFinish);
            EventManager.instance.unregister("character_meet_targer", onCharacterMeetTarget);
        }
    }
}
