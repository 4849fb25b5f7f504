/*
 * Holds fixed colour tables for obstacles and UI, keyed by skin index. At Start it picks one set,
 * from the daily challenge group or the level's mainOrder, and uses it to paint the bars, game
 * background, camera and dialogs. The static constructor fills both tables before any instance
 * exists; Start then stores the chosen sets in the static obstacleSkin and UISkin, which
 * getObstacleColor reads. In the editor outside play mode, getObstacleColor uses set 1 instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PolygonCut
{
    public class GameSkinManager : MonoBehaviour
    {

        /// <summary>
        /// Set in Awake, so the most recently awakened instance is the one stored.
        /// </summary>
        public static GameSkinManager instance;

        /// <summary>
        /// Filled once by the static constructor, under keys 1 to 4 and 11.
        /// </summary>
        public static Dictionary<int, Dictionary<ObstacleType, Color>> ObstacleSkinConfig;

        /// <summary>
        /// Null until Start runs. getObstacleColor reads it only in play mode or in builds.
        /// </summary>
        public static Dictionary<ObstacleType, Color> obstacleSkin;

        public static Dictionary<int, Dictionary<string, Color>> UISkinConfig;

        public static Dictionary<string, Color> UISkin;

        [HideInInspector]
        public Sprite character;

        [HideInInspector]
        public Sprite target;

        public Image topBarBg;
        public Image topBarBgForIphoneX;
        public SpriteRenderer gameBg;
        public Image winDialogBg;
        public Image winDialogTexture;
        public Image dailyChallengeWinDialogBg;
        public Image dailyChallengeWinDialogTexture;
        public Image failDialogBg;
        public Image failDialogTexture;
        public Image dailyChallengeFailDialogBg;
        public Image dailyChallengeFailDialogTexture;
        public Sprite resCharacterSprite1;
        public Sprite resCharacterSprite2;
        public Sprite resCharacterSprite3;
        public Sprite resTargetSprite1;
        public Sprite resTargetSprite2;
        public Sprite resTargetSprite3;


        /// <summary>
        /// Runs once, before the type is first used. Each index gets one Green and one Yellow
        /// colour, and the Yellow is the same in every set. The UI sets use the keys topBarBg,
        /// gameBg and bgColor, and each set's topBarBg matches its obstacle Green.
        /// </summary>
        static GameSkinManager()
        {
            ObstacleSkinConfig = new Dictionary<int, Dictionary<ObstacleType, Color>>();
            UISkinConfig = new Dictionary<int, Dictionary<string, Color>>();

            // 1-1
            Dictionary<ObstacleType, Color> dic = new Dictionary<ObstacleType, Color>();
            dic.Add(ObstacleType.Green, new Color(0.043137256f, 0.6f, 0.78039217f));
            dic.Add(ObstacleType.Yellow, new Color(0.972549f, 0.8156863f, 0.19215687f));
            ObstacleSkinConfig.Add(1, dic);

            // 1-2(8)
            
            dic = new Dictionary<ObstacleType, Color>();
            dic.Add(ObstacleType.Green, new Color(1f, 0.58431375f, 0.039215688f));
            dic.Add(ObstacleType.Yellow, new Color(0.972549f, 0.8156863f, 0.19215687f));
            ObstacleSkinConfig.Add(2, dic);

            // 1-3
            dic = new Dictionary<ObstacleType, Color>();
            dic.Add(ObstacleType.Green, new Color(0.6901961f, 0.09803922f, 0));
            dic.Add(ObstacleType.Yellow, new Color(0.972549f, 0.8156863f, 0.19215687f));
            ObstacleSkinConfig.Add(3, dic);

            // 1-4(11)
            dic = new Dictionary<ObstacleType, Color>();
            dic.Add(ObstacleType.Green, new Color(0.1764706f, 0.63529414f, 0));
            dic.Add(ObstacleType.Yellow, new Color(0.972549f, 0.8156863f, 0.19215687f));
            ObstacleSkinConfig.Add(4, dic);

            // 1-5
            dic = new Dictionary<ObstacleType, Color>();
            dic.Add(ObstacleType.Green, new Color(0.49803922f, 0, 0.8627451f));
            dic.Add(ObstacleType.Yellow, new Color(0.972549f, 0.8156863f, 0.19215687f));
            // The fifth set is stored under key 11 rather than 5. Only keys 1, 2, 3, 4 and 11
            // exist, and Start's lookups throw KeyNotFoundException for any other skin index.
            ObstacleSkinConfig.Add(11, dic);




            // UI skin
            Dictionary<string, Color> UIDic = new Dictionary<string, Color>();
            UIDic.Add("topBarBg", new Color(0.043137256f, 0.6f, 0.78039217f));
            UIDic.Add("gameBg", new Color(0.8039216f, 0.8980392f, 0.96862745f));
            UIDic.Add("bgColor", new Color(0.8352941f, 0.92156863f, 0.9843137f));
            UISkinConfig.Add(1, UIDic);

            UIDic = new Dictionary<string, Color>();
            UIDic.Add("topBarBg", new Color(1f, 0.58431375f, 0.039215688f));
            UIDic.Add("gameBg", new Color(1f, 0.98039216f, 0.88235295f));
            UIDic.Add("bgColor", new Color(0.99215686f, 1f, 0.89411765f));
            UISkinConfig.Add(2, UIDic);

            UIDic = new Dictionary<string, Color>();
            UIDic.Add("topBarBg", new Color(0.6901961f, 0.09803922f, 0));
            UIDic.Add("gameBg", new Color(1f, 0.92156863f, 0.8627451f));
            UIDic.Add("bgColor", new Color(1f, 0.9411765f, 0.9019608f));
            UISkinConfig.Add(3, UIDic);

            UIDic = new Dictionary<string, Color>();
            UIDic.Add("topBarBg", new Color(0.1764706f, 0.63529414f, 0));
            UIDic.Add("gameBg", new Color(0.84313726f, 0.9607843f, 0.69411767f));
            UIDic.Add("bgColor", new Color(0.88235295f, 0.972549f, 0.77254903f));
            UISkinConfig.Add(4, UIDic);

            UIDic = new Dictionary<string, Color>();
            UIDic.Add("topBarBg", new Color(0.49803922f, 0, 0.8627451f));
            UIDic.Add("gameBg", new Color(0.8666667f, 0.8862745f, 0.9764706f));
            UIDic.Add("bgColor", new Color(0.89411765f, 0.9019608f, 0.99215686f));
            UISkinConfig.Add(11, UIDic);

        }

        void Awake()
        {
            instance = this;
        }

        // Use this for initialization
        void Start()
        {
            int skinIndex = -1;

            //兼容挑战关卡
            if (LevelDes.instance.levelType == LevelDes.LevelType.DailyChallenge)
            {
                // Daily challenges map today's group to a skin index. Normal levels use mainOrder
                // directly, so main index 99, remapped to mainOrder 1, takes skin 1.
                skinIndex = DailyChallengeLevelGroupToSkin.getSkinIndexViaLevelGroup(DailyChallengeDataManager.Instance.TodayGroup);
            }
            else
            {
                skinIndex =  LevelDes.instance.mainOrder;
            }
            

            obstacleSkin = ObstacleSkinConfig[skinIndex];
            UISkin = UISkinConfig[skinIndex];


            // Only indexes 1 to 3 swap the character and target sprites.
            switch (skinIndex)
            {
                case 1:
                    character = resCharacterSprite1;
                    target = resTargetSprite1;
                    break;
                case 2:
                    character = resCharacterSprite2;
                    target = resTargetSprite2;
                    break;
                case 3:
                    character = resCharacterSprite3;
                    target = resTargetSprite3;
                    break;
            }

            // Both top bars share one colour. Dialog textures take gameBg and dialog backgrounds
            // take bgColor, matching the game background and the camera's clear colour.
            topBarBg.color = UISkin["topBarBg"];
            topBarBgForIphoneX.color = UISkin["topBarBg"];
            gameBg.color = UISkin["gameBg"];

            Camera.main.backgroundColor = UISkin["bgColor"];

            winDialogTexture.color = UISkin["gameBg"];
            winDialogBg.color = UISkin["bgColor"];

            
            dailyChallengeWinDialogTexture.color = UISkin["gameBg"];
            dailyChallengeWinDialogBg.color = UISkin["bgColor"];

            failDialogTexture.color = UISkin["gameBg"];
            failDialogBg.color = UISkin["bgColor"];

            dailyChallengeFailDialogTexture.color = UISkin["gameBg"];
            dailyChallengeFailDialogBg.color = UISkin["bgColor"];
        }

        public static Color getObstacleColor(ObstacleType type)
        {
            // In the editor outside play mode, Start has not chosen a set, so set 1 is used.
            if (Application.isEditor && !Application.isPlaying)
            {
                return ObstacleSkinConfig[1][type];
            }
            return obstacleSkin[type];
        }
    }

}
