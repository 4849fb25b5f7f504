/*
 * Goal object of a level, whose sprite and effects follow a character style chosen from the level.
 * Awake subscribes to the game-init and character-meets-target events and works out the style.
 * Start moves its sprites into the OperationalObject sorting layer and swaps in the style's
 * sprite. On game init, show hides the sprite behind two spawned appear effects for 1.5 seconds.
 * Contact with a Character-tagged collider posts the meet event. The handler then plays the hide
 * and burst effects and the win sound once, and destroys the target three seconds later.
 */
using System;
using UnityEngine;

public class Target : MonoBehaviour {
    public GameObject effectTargetShow;
    public GameObject effectTargetShow2;
    public GameObject effectTargetHide;
    public GameObject effectTargetBomb;
    public GameObject effectTargetBomb2;
    public GameObject effectTargetBombBamboo;
    public Sprite basketballTryRes;
    public Sprite bananeRes;
    public Sprite bambooRes;
    public const string targetTagName = "Character";
    private CharacterStyle style;
    SpriteRenderer spriteRenderer;
    /// <summary>
    /// Finds the child named Sprite on first access and caches its renderer for later calls.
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
    /// Guards onCharacterMeetTarget so repeated meet events play the effects only once.
    /// </summary>
    bool needPlayTargetAniOnCharacterMeetTarget = true;

    private void Awake() {
        EasyMessageSystem.EventManager.instance.register("gamecontroller_init_game", onInitGame);
        EasyMessageSystem.EventManager.instance.register("character_meet_targer", onCharacterMeetTarget);
        initStyle();
    }

    private void onInitGame(EasyMessageSystem.EventMessage msg) {
        show();
    }

    void Start() {
        initSortingLayers();
        switch (style) {
            case CharacterStyle.Monkey:
                initBanana();
                break;
            case CharacterStyle.BasketBall:
                initBasketballTry();
                break;
            case CharacterStyle.Panda:
                initPanda();
                break;
            default:
                break;
        }
    }

    private void initSortingLayers() {
        int sortingLayerId = SortingLayer.NameToID("OperationalObject");
        // -99 is added to each existing order, so an order of 0 becomes -99.
        int offerSortingOrder = -99;
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

        if (spriteRenderer != null) {
            spriteRenderer.sortingLayerID = sortingLayerId;
            spriteRenderer.sortingOrder += offerSortingOrder;
        }

        SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
        foreach (SpriteRenderer item in spriteRenderers) {
            // The children query returns the root's own renderer too, which is set above.
            if (item == spriteRenderer) {
                continue;
            }
            item.sortingLayerID = sortingLayerId;
            item.sortingOrder += offerSortingOrder;
        }
    }
    /// <summary>
    /// Same layer move as initSortingLayers, applied to a spawned effect and also to the renderers
    /// of its particle systems.
    /// </summary>
    private void initSortingLayersForEffect(GameObject obj) {
        int sortingLayerId = SortingLayer.NameToID("OperationalObject");
        int offerSortingOrder = -99;
        SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();

        if (spriteRenderer != null) {
            spriteRenderer.sortingLayerID = sortingLayerId;
            spriteRenderer.sortingOrder += offerSortingOrder;
        }

        SpriteRenderer[] spriteRenderers = obj.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (SpriteRenderer item in spriteRenderers) {
            // The children query returns the root's own renderer too, which is set above.
            if (item == spriteRenderer) {
                continue;
            }
            item.sortingLayerID = sortingLayerId;
            item.sortingOrder += offerSortingOrder;
        }

        ParticleSystem particleSystem = obj.GetComponent<ParticleSystem>();
        if (particleSystem != null) {
            // The cast relies on the Renderer of a particle system being the
            // ParticleSystemRenderer that Unity attaches to it.
            ParticleSystemRenderer particleSystemRenderer = (ParticleSystemRenderer)particleSystem.GetComponent<Renderer>();
            particleSystemRenderer.sortingLayerID = sortingLayerId;
            particleSystemRenderer.sortingOrder += offerSortingOrder;
        }

        ParticleSystem[] particleSystems = obj.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem item in particleSystems) {
            if (item == particleSystem) {
                continue;
            }
            ParticleSystemRenderer particleSystemRenderer = (ParticleSystemRenderer)item.GetComponent<Renderer>();
            particleSystemRenderer.sortingLayerID = sortingLayerId;
            particleSystemRenderer.sortingOrder += offerSortingOrder;
        }
    }

    private void initStyle() {
        int index = -1;
        // Level type 1 takes the index from today's daily group. Other types read the number
        // before the first underscore of the level name, so 3_12 gives 3 and the BasketBall style.
        // A name that doesn't start with a number makes int.Parse throw.
        if (GameDataManager.instance.getLevelType() == 1) { //dailyChanllenge关卡/*这个index对应daily centers*/

            index = DailyChallengeLevelGroupToSkin.getSkinIndexViaLevelGroup(DailyChallengeDataManager.Instance.TodayGroup);
        } else {  //其他类型关卡/*这个index对应jason中的角色id*/
            string levelName = GameDataManager.instance.getLevelForGameScene();
            string[] splitNames = levelName.Split('_');
            index = int.Parse(splitNames[0]);
        }
        // An index outside 1 to 4 leaves style at its enum default.
        switch (index) {
            case 1:
                style = CharacterStyle.Face;
                break;

            case 2:
                style = CharacterStyle.Monkey;
                break;

            case 3:
                style = CharacterStyle.BasketBall;
                break;
            case 4:
                style = CharacterStyle.Panda;
                break;
        }
    }

    private void initBanana() {
        spriteRendererProperty.sprite = bananeRes;
    }
    private void initPanda() {
        spriteRendererProperty.sprite = bambooRes;
    }

    private void initBasketballTry() {
        spriteRendererProperty.sprite = basketballTryRes;
    }

    /// <summary>
    /// Face and any other style leave the renderer's sprite unchanged.
    /// </summary>
    public void correctStyle(SpriteRenderer sr) {
        switch (style) {
            case CharacterStyle.Monkey:
                sr.sprite = bananeRes;
                break;
            case CharacterStyle.BasketBall:
                sr.sprite = basketballTryRes;
                break;
            case CharacterStyle.Panda:
                sr.sprite = bambooRes;
                break;
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (targetTagName.Equals(other.gameObject.tag)) {
            EasyMessageSystem.EventManager.instance.notify("character_meet_targer", null);
        }
    }

    public void show() {
        // The real sprite stays hidden while the appear effects play and is turned back on when
        // they are destroyed 1.5 seconds later.
        spriteRendererProperty.enabled = false;
        GameObject effectForTarget = GameObject.Instantiate(effectTargetShow);
        initSortingLayersForEffect(effectForTarget);
        effectForTarget.transform.position = transform.position;
        GameObject effectForTarget2 = GameObject.Instantiate(effectTargetShow2);
        initSortingLayersForEffect(effectForTarget2);
        Vector3 tarPos = transform.position;
        // The img child of the second effect gets the style's sprite so it matches the target.
        correctStyle(effectForTarget2.transform.Find("img").GetComponent<SpriteRenderer>());
        tarPos.y -= 0.044089f;

        effectForTarget2.transform.position = tarPos;
        StartCoroutine(CoroutineHelper.StartCoroutineDelay(1.5f, () => {
            Destroy(effectForTarget);
            Destroy(effectForTarget2);
            spriteRendererProperty.enabled = true;
        }));
    }

    private void onCharacterMeetTarget(EasyMessageSystem.EventMessage msg) {
        if (!needPlayTargetAniOnCharacterMeetTarget) {
            return;
        }
        needPlayTargetAniOnCharacterMeetTarget = false;
        //播放hide特效
        GameObject effectObj = GameObject.Instantiate(effectTargetHide);
        initSortingLayersForEffect(effectObj);
        effectObj.transform.position = this.transform.position;
        // The Position/Img child of the hide effect carries the style's sprite.
        correctStyle(effectObj.transform.Find("Position").Find("Img").GetComponent<SpriteRenderer>());
        GameObject effectObj2;
        // BasketBall and Panda get their own burst effect, and every other style uses the default
        // one.
        if (style == CharacterStyle.BasketBall) {
            effectObj2 = GameObject.Instantiate(effectTargetBomb2);
        } else if (style == CharacterStyle.Panda) {
            effectObj2 = GameObject.Instantiate(effectTargetBombBamboo);
        } else {
            effectObj2 = GameObject.Instantiate(effectTargetBomb);
        }
        initSortingLayersForEffect(effectObj2);
        Vector3 pos = transform.position;
        pos.y += 0.2f;
        effectObj2.transform.position = pos;

        spriteRendererProperty.enabled = false;

        // After three seconds both effects and the target itself are destroyed, which runs
        // OnDestroy and removes the subscriptions.
        StartCoroutine(CoroutineHelper.StartCoroutineDelay(3, () => {
            Destroy(effectObj);
            Destroy(effectObj2);
            Destroy(this.gameObject);
        }));

        AudioManager.Instance.PlayAudioEffect("win", 1);
    }

    private void OnDestroy() {
        EasyMessageSystem.EventManager.instance.unregister("gamecontroller_init_game", onInitGame);
        EasyMessageSystem.EventManager.instance.unregister("character_meet_targer", onCharacterMeetTarget);
    }
}
