/*
 * Runs the prize wheel panel. Start reads skin grades, coin amounts and skin chapters from the
 * spin and shop CSV tables. It builds per-grade pools from still-locked skins and coins, then
 * draws six prizes covering all four grades and shuffles them into the wheel's slots. StartSpin
 * picks a prize not yet won, sends the dial to its slot, grants the coins or skin, and masks slots
 * already won; RotateEnd then opens the award panel. A saved credit forces a grade-4 prize at 10,
 * the first tap spins free, and later spins need a subscription or a rewarded ad.
 */
using System;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;

// 정확하게 설명하면, 현재 페이지 디자인에 따라 "roulette 페이지 컨트롤러"라는 이름으로 명명하는 것이 더 정확합니다.
// 가장 먼저 당신에게 말해줘야 할 것은 각각의 상을 정할 때의 규칙입니다.
// 3/2/1/0등 넷 중 어느 하나의 등수는 유형(등급)을 나타내며, Prize 유형에는 유형(재생성 여부)과 내용(상의 내용)이 포함되어 있으며 상의 내용은 스킨 ID와 코인 수량입니다.
// 등수가 4일 때 선택한 Prize는 반복될 수 있습니다.
public class TurnTablePanelController : MonoBehaviour
{

    // 이 변수는 당신에게 이것이 이전 턴테이블 라운드 당첨에 중복 경품이 있었는지 여부를 알려줍니다. 반복 경품에는 특별한 치료가 필요합니다.
    bool isRepeatOccur;

    /// <summary>
    /// Free spins left. Update spends one per tap while this is above zero, so by default only the
    /// first tap spins free.
    /// </summary>
    private int timeLeft =1;   

    // 각 등수 확률
    private float[] AwardGrade;
    /// <summary>
    /// Percent share of each grade slot. A roll of 1 to 100 picks the first slot whose running
    /// total it does not exceed; otherwise the last slot is used.
    /// </summary>
    private int[] Probability;

    private Image bg;

    // 다음 두 가지는 이해하기 쉽습니다. 이것은 지난 장에 가입한 후 잠금이 해제 된 스킨이 있는지를 나타내는 변수입니다. (배열의 요소는 1, 2, 3 장입니다. 1 장을 예로 들면 이것은 첫 번째 챕터에 가입하고 스킨을 잠금 해제를 의미합니다)
    public List<string>[] EachChapterUnlockSkin;
    /// <summary>
    /// Still-locked skin IDs per grade, indexed by grade minus one. Only these become skin prizes,
    /// so skins the player owns never appear on the wheel.
    /// </summary>
    public List<string>[] EachGradeSkin;
    /// <summary>
    /// Already-unlocked skin IDs per grade, indexed by grade minus one, kept apart from the prize
    /// pools.
    /// </summary>
    public List<string>[] EachGradeUnlockSkin;
    // 아래 문장은 이해하기 쉽습니다. 1~4계급마다 어떤 스킨과 코인이 있고, 어떤 스킨이 잠금해제되었으니 이름을 통해 이해할 수 있습니다.
    public List<float>[] EachGradeCoin;
    /// <summary>
    /// Per-grade prize pools holding their skins before their coins. OridinarySelectAl relies on
    /// that order and removes each prize it picks, so no prize object is drawn twice.
    /// </summary>
    public List<Prize>[] AllAvailablePrizes;

    // 이것의 기능은 사용된 스킨이 어느 챕터에 속하는지를 나타내는 것이다.
    public Dictionary<string, int> SkinChapter;

    public Action<Prize> OnRotateEnd;

    // 이것이 특별히 필요한 Prizes의 분석입니다. 
    public List<Prize> SelectedPrizes = new List<Prize>();
    /// <summary>
    /// Final wheel order: the prize at index i sits in dial slot i + 1, and spins find slots by
    /// reference in this list.
    /// </summary>
    public List<Prize> RandomSelectedPrizes = new List<Prize>();
    /// <summary>
    /// Prizes won in this panel, in spin order. The last entry is CurrenAward, and a won prize is
    /// never offered again.
    /// </summary>
    private List<Prize> PrizeAcquire = new List<Prize>();

    // 이것은 보상 패널 컨트롤러입니다. 보상 패널은 보상을 받은 다음에 나타납니다.
    public AwardPanelController AwardPanelController;

    // 경고 프롬프트 창입니다. (토스트)
    public GameObject Toast;

    /// 첫 번째 추첨 여부를 나타내는 변수
    private const string isFirstLottery = "ISFIRSTLOTTERY";

    // 얻어질 상을 보여주는 경품 대기열
    private List<Prize> PrizeRemain;

    public GameObject FreeNotice;

    /// <summary>
    /// Key of the saved credit counter. Ordinary spins add 4 minus the grade won; at 10 or more the
    /// next spin is steered to a grade-4 prize and the counter drops to 0.
    /// </summary>
    private const string TURN_TABLE_CREDIT = "TURNTABLECREDIT";

    public int TimeLeft
    {
        get
        {
            return timeLeft;
        }
        set
        {
            timeLeft = value;
        }
    }

    // 两个主要步骤
    // 1：用概率抽取将要中奖的奖品（可能发生重复奖品事件）  |  概率需要根据选择的皮肤所在章节进行设置
    // 2：对中奖奖品随机排序后放入转盘
    void Start()
    {
        GameAnalytics.NewDesignEvent("spin_appear");
        //首次
        if (CustomPlayerPrefs.GetInt(isFirstLottery, 0) == 0)
        {
            // On the first opening ever, the credit is seeded at 10, so the first spin lands on a
            // grade-4 prize.
            CustomPlayerPrefs.SetInt(isFirstLottery, 1);
            CustomPlayerPrefs.SetInt(TURN_TABLE_CREDIT,10);
        }

        bg = GetComponent<Image>();
        // 此变量是为重复复制操作而制作的，若出了重复奖品，则为TRUE
        isRepeatOccur = false;
        // Child 0 holds the dial; its RotateEnd event fires when a spin stops, which is when the
        // award panel opens.
        this.transform.GetChild(0).GetComponent<DialImitation>().RotateEnd += RotateEnd;

        //预处理（得到各等级的skin信息，还有所有未解锁的skin信息）：
        ReadSkinTable readSkin = new ReadSkinTable("line_physics/CSV/spin");
        ReadShopTable readShop = new ReadShopTable("line_physics/CSV/shop");
        // Maps skin ID to chapter; the indexer lookups below throw if a wheel skin is missing from
        // the shop table.
        SkinChapter = readShop.SkinChapter;

        // Four chapters, indexed by chapter minus one. CalculatePrize indexes this with
        // CurrentChapterIndex - 1, reading any later chapter as chapter 1.
        EachChapterUnlockSkin = new List<string>[4];

        for (int index = 0; index < 4; index++)
        {
            EachChapterUnlockSkin[index] = new List<string>();
            // Only owned skins are counted per chapter; CalculatePrize weighs this count against
            // levels passed.
            foreach (var item in readShop.EachChapterSkinID[index])
            {
                if(SkinShopDataManager.Instance.IsSkinUnlock(item.Value))
                EachChapterUnlockSkin[index].Add(item.Value);
            }
        }

        // 设置概率
        Probability = new int[]{25,50,15,10};

        // 处理原始数据
        InitEachGradeSkin(readSkin);
        FakeInitGradeCoinData(readSkin);

        // 处理数据的标准化
        InitAllAvailablePrizes();

        // 选择奖项
        CalculatePrize();

        // 随机排序之后装进转盘
        SetAwardRandom();

        // CalculatePrize always leaves six prizes, matching slots 1 to 6.
        TurnTable turntable = this.transform.GetChild(0).GetComponent<TurnTable>();
        for (int index = 0; index < 6; index++)
        {
            turntable.SetContent(index+1, RandomSelectedPrizes[index]);
        }
    }

    /// <summary>
    /// 分析处理出游戏给出的所有奖品
    /// </summary>
    private void InitAllAvailablePrizes()
    {
        AllAvailablePrizes = new List<Prize>[4];
        for (int index = 0; index < 4; index++)
        {
            AllAvailablePrizes[index] = new List<Prize>();

            foreach (var skin in EachGradeSkin[index])
            {
                Prize prize = new Prize(AwardType.Skin, skin, index + 1);
                AllAvailablePrizes[index].Add(prize);
            }

            foreach (var coin in EachGradeCoin[index])
            {
                // Coin amounts become text here and are read back with int.Parse when won, so
                // table amounts must be whole numbers.
                Prize prize = new Prize(AwardType.Coin, coin.ToString(), index + 1);
                AllAvailablePrizes[index].Add(prize);
            }
        }
    }

    /// <summary>
    /// 虚假的初始化--没有添加NET功能
    /// </summary>
    private void FakeInitGradeCoinData(ReadSkinTable readSkin)
    {
        // Uses the spin table's per-grade coin lists as they are; InitAllAvailablePrizes only
        // reads them.
        EachGradeCoin = readSkin.EachGradeCoin;
    }

    /// <summary>
    /// 初始化各级奖项信息
    /// </summary>
    private void InitEachGradeSkin(ReadSkinTable skinTable)
    {
        // Table grades must be 1 to 4, since grade - 1 indexes these four lists.
        EachGradeSkin = new List<string>[4];
        EachGradeUnlockSkin = new List<string>[4];
        for (int index = 0; index < 4; index++)
        {
            EachGradeSkin[index] = new List<string>();
            EachGradeUnlockSkin[index] = new List<string>();
        }

        Dictionary<string, int> srcSkinGrade = skinTable.SkinGrade;

        foreach (KeyValuePair<string,int> skin in srcSkinGrade)
        {
            string skinID = skin.Key;
            int grade = skin.Value;
            if (SkinShopDataManager.Instance.IsSkinUnlock(skinID))
            {
                EachGradeUnlockSkin[grade - 1].Add(skinID);
            }
            else
            {
                EachGradeSkin[grade - 1].Add(skinID);
            }
        }
    }

    /// <summary>
    /// 根据目前已解锁的皮肤调整开奖概率
    /// </summary>
    private void CalculatePrize()
    {
        // 每个等级各选一个奖项
        for (int i = 0; i < 4; i++)
        {
            // One draw per grade means the wheel always shows each of the four grades at least
            // once.
            OridinarySelectAl(i);
        }

        // 若已通过关卡数相对于已解锁皮肤数较多，则复制一个4等奖作为重复奖品
        int currentChapter = CustomPlayerPrefs.GetInt("CurrentChapterIndex", 1);
        // The slice chapter (11) has no skins or line levels here, so it reads as chapter 1.
        if (currentChapter > EachChapterUnlockSkin.Length) currentChapter = 1;
        // Owned-skin count for the current chapter, the yardstick for whether progress has run
        // ahead of skin unlocks.
        int unlockChapterSkinCount = EachChapterUnlockSkin[currentChapter - 1].Count;

        // 只与最高超越关卡有关系，与奖励关卡数目无关
        int firstUnpassLevel = GameDataManager.instance.getFirstUnpassLevel(currentChapter);
        // A first unpassed level of 0 means all are passed, so the chapter's full level count is
        // used; otherwise it is one less, e.g. 35 gives 34.
        int passedLevelCount = firstUnpassLevel == 0 ? GameDataManager.chapterAndLevels[currentChapter] : firstUnpassLevel - 1;

        // Integer division: with 3 owned skins the limit is 5, so 60 passed levels (6) adds the
        // duplicate, but 59 (5) does not.
        if (passedLevelCount / 10 > unlockChapterSkinCount+2)
        {
            Prize fourGrageNew = null;
            foreach (var prize in SelectedPrizes)
            {
                if (prize.grade == 4)
                {
                    // The copy shares type, content and grade with the drawn grade-4 prize. Both
                    // are flagged, so once either is won, StartSpin drops the other too.
                    fourGrageNew = new Prize(prize.type,prize.content,prize.grade);
                    fourGrageNew.isRepeatPrize = true;
                    prize.isRepeatPrize = true;
                    break;
                }
            }
            SelectedPrizes.Add(fourGrageNew);
        }

        // 补足剩余奖项至6个
        while (SelectedPrizes.Count < 6)
        {
            // Range(1, 101) gives 1 to 100. With 25, 50, 15 and 10 the cutoffs are 25, 75 and 90,
            // so a roll of 80 picks index 2, which is grade 3.
            int prizeNum = UnityEngine.Random.Range(1, 101);
            int whichGrade;
            if (prizeNum <= Probability[0])
            {
                whichGrade = 0;
            }
            else if (prizeNum <= Probability[0] + Probability[1])
            {
                whichGrade = 1;
            }
            else if (prizeNum <= Probability[0] + Probability[1] + Probability[2])
            {
                whichGrade = 2;
            }
            else
            {
                whichGrade = 3;
            }
            OridinarySelectAl(whichGrade);
        }
    }

    /// <summary>
    /// 对中奖信息进行随机排序
    /// </summary>
    private void SetAwardRandom()
    {
        while (SelectedPrizes.Count != 0)
        {
            // Each pass moves one randomly chosen prize to the end of RandomSelectedPrizes, so
            // every order is equally likely and SelectedPrizes ends empty.
            int index = UnityEngine.Random.Range(0, SelectedPrizes.Count);
            var prize = SelectedPrizes[index];
            RandomSelectedPrizes.Add(prize);
            SelectedPrizes.Remove(prize);
        }
    }

    /// <summary>
    /// 这里需要注意！Selectedprizes和AllAvailablePrizes添加获奖者的顺序是不同的！(在这个函数里，添加到SelectedPrizes后任然存在于AvailablePrizes数列中，而不是...Remove掉)
    /// </summary>
    private void OridinarySelectAl(int index)
    {
        int i = 0;
        // Counts the leading skin prizes. Since pools list skins before coins, i is the number of
        // skins left, and the scan needs a non-skin entry after them to stop.
        for (; AllAvailablePrizes[index][i].type == AwardType.Skin; ++i) ;

        // None of the remaining prizes is a skin, so one is drawn uniformly from the whole pool.
        if (i == 0)
        {
            int RanIndex = UnityEngine.Random.Range(0, AllAvailablePrizes[index].Count);
            var prize = AllAvailablePrizes[index][RanIndex];
            SelectedPrizes.Add(prize);
            AllAvailablePrizes[index].Remove(prize);
        }
        else
        {
            // 寻找到当前章节对应的等级的所有皮肤
            List<Prize> C_Gride_C_Chapter_Skin = new List<Prize>();
            foreach (var prize in AllAvailablePrizes[index])
            {
                if (prize.type == AwardType.Skin)
                {
                    // Uses the saved chapter index as stored, so a skin matches only when its
                    // chapter equals it exactly.
                    int currentChatper = CustomPlayerPrefs.GetInt("CurrentChapterIndex", 1);
                    if (SkinChapter[prize.content] == currentChatper)
                    {
                        C_Gride_C_Chapter_Skin.Add(prize);
                    }
                }
            }

            // Skins from the current chapter go first. Otherwise one of the first i entries,
            // meaning any skin left in this grade, is drawn, so coins are picked only once a grade
            // has no skins.
            if (C_Gride_C_Chapter_Skin.Count > 0)
            {
                int RanIndex = UnityEngine.Random.Range(0, C_Gride_C_Chapter_Skin.Count);
                var prize = C_Gride_C_Chapter_Skin[RanIndex];
                SelectedPrizes.Add(prize);
                AllAvailablePrizes[index].Remove(prize);
            }
            else
            {
                int RanIndex = UnityEngine.Random.Range(0, i);
                var prize = AllAvailablePrizes[index][RanIndex];
                SelectedPrizes.Add(prize);
                AllAvailablePrizes[index].Remove(prize);
            }
        }
    }

    private void RotateEnd()
    {

        // PrizeRemain was built before this spin's prize joined PrizeAcquire, so it still counts
        // that prize; more than one means another is left to win.
        if (PrizeRemain != null && PrizeRemain.Count > 1)
        {
            ShowSpinAgainBtn();
        }


        // CurrenAward is the prize StartSpin just recorded; a skin also needs its chapter for the
        // panel.
        if (CurrenAward.type == AwardType.Skin)
        {
            int skinChapter = SkinChapter[CurrenAward.content];
            AwardPanelController.ShowSkinPanel(CurrenAward, skinChapter);
        }
        else
        {
            AwardPanelController.ShowCoinPanel(CurrenAward);
        }

        EasyMessageSystem.EventManager.instance.notify("common_dialog_turntable_rotate_finish", null);
    }

    public void StartSpin()
    {
        // A spin already in motion ignores further calls, so no second prize is drawn
        // mid-rotation.
        if (this.transform.GetChild(0).GetComponent<DialImitation>().isMoving)
        {
            return;
        }

        Debug.Log("credit:"+CustomPlayerPrefs.GetInt(TURN_TABLE_CREDIT, 0));

        // Candidates are prizes not yet won. Once a repeat prize has been won, every
        // repeat-flagged prize is left out, which removes its twin.
        PrizeRemain = new List<Prize>();
        foreach (var prize in RandomSelectedPrizes)
        {
            if (!PrizeAcquire.Contains(prize))
            {
                if (isRepeatOccur)
                {
                    if (!prize.isRepeatPrize)
                    {
                        PrizeRemain.Add(prize);
                    }
                }
                else
                {
                    PrizeRemain.Add(prize);
                }
            }
        }

        // Slots are masked by content, so any slot equal to a won prize is masked, such as a
        // repeat prize's twin or an equal coin amount.
        for (int i = 0; i < RandomSelectedPrizes.Count; i++)
        {
            if (PrizeAcquire.Count > 0)
            {
                foreach (var prize in PrizeAcquire)
                {
                    if (prize.content == RandomSelectedPrizes[i].content)
                    {
                        this.transform.GetChild(0).GetComponent<TurnTable>().ActiveMask(i + 1);
                    }
                }
            }
        }


        if (PrizeRemain.Count > 0)
        {
            HideSpinAgainBtn();
        }
        else
        {
            // Nothing left to win: return without spinning.
            return;
        }

        // Forced path: the first grade-4 prize in wheel order is chosen, or the first remaining
        // prize when no grade-4 one is left.
        if (CustomPlayerPrefs.GetInt(TURN_TABLE_CREDIT, 0) >= 10)
        {
            // 寻找到第四等奖
            Prize last = null;
            foreach (var prize in PrizeRemain)
            {
                if (prize.grade == 4)
                {
                    Debug.Log("fourth grade:"+prize.content);
                    last = prize;
                    break;
                }
            }

            if (last == null)
            {
                last = PrizeRemain[0];
            }

            int i = 0;
            for (; i < RandomSelectedPrizes.Count; i++)
            {
                // Matching is by reference, so of two equal-content repeat prizes, the one
                // actually chosen decides the slot.
                if (System.Object.ReferenceEquals(RandomSelectedPrizes[i], last))
                {
                    break;
                }
            }
            Debug.Log("this time grade:" + RandomSelectedPrizes[i].grade);
            // The reward below is granted at once, before the rotation ends.
            this.transform.GetChild(0).GetComponent<DialImitation>().StartSpin(i + 1);
            PrizeAcquire.Add(last);

            // 重复奖品
            if (last.isRepeatPrize)
            {
                isRepeatOccur = true;
            }


            // 进入奖励之后
            if (last.type == AwardType.Coin)
            {
                // 获得了金币
                SkinShopDataManager.Instance.AddCoin((int.Parse(last.content)));
                float coinCount = float.Parse(last.content);
                GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coin", coinCount, "RewardVideo", "spin_coins");

            }
            else if (last.type == AwardType.Skin)
            {
                // 解锁皮肤
                SkinShopDataManager.Instance.UnlockSkin(last.content);
                GameAnalytics.NewDesignEvent("spin_skin");
            }

            // A forced draw spends the whole credit.
            CustomPlayerPrefs.SetInt(TURN_TABLE_CREDIT, 0);
        }
        else
        {
            // Ordinary path: each remaining prize is equally likely, whatever its grade.
            Prize probablePrize = PrizeRemain[UnityEngine.Random.Range(0, PrizeRemain.Count)];

            int i = 0;
            for (; i < RandomSelectedPrizes.Count; i++)
            {
                if (System.Object.ReferenceEquals(RandomSelectedPrizes[i], probablePrize))
                {
                    break;
                }
            }
            Debug.Log("this time grade:" + RandomSelectedPrizes[i].grade);
            this.transform.GetChild(0).GetComponent<DialImitation>().StartSpin(i + 1);
            PrizeAcquire.Add(probablePrize);

            // 重复奖品
            if (probablePrize.isRepeatPrize)
            {
                isRepeatOccur = true;
            }

            int lastCredit = CustomPlayerPrefs.GetInt(TURN_TABLE_CREDIT, 0);
            // Grade 1 adds 3, grade 3 adds 1, grade 4 adds 0, e.g. 7 plus a grade-1 win reaches 10
            // and forces the next spin.
            lastCredit = lastCredit + (4 - probablePrize.grade);
            CustomPlayerPrefs.SetInt(TURN_TABLE_CREDIT,lastCredit);

            // 进入奖励之后
            if (probablePrize.type == AwardType.Coin)
            {
                // 获得了金币
                SkinShopDataManager.Instance.AddCoin((int.Parse(probablePrize.content)));
                float coinCount = float.Parse(probablePrize.content);
                GameAnalytics.NewDesignEvent("spin_coins"  , coinCount   );
            }
            else if (probablePrize.type == AwardType.Skin)
            {
                // 解锁皮肤
                SkinShopDataManager.Instance.UnlockSkin(probablePrize.content);
                GameAnalytics.NewDesignEvent("spin_skin");
            }
        }
    }

    /// <summary>
    /// Latest prize won, or null before the first spin; RotateEnd relies on StartSpin having added
    /// it.
    /// </summary>
    public Prize CurrenAward
    {
        get
        {
            if (PrizeAcquire.Count == 0)
            {
                return null;
            }
            else
            {
                return PrizeAcquire[PrizeAcquire.Count - 1];
            }
        }
    }

    public void OnSpinAgainClick()
    {
        AudioManager.Instance.PlayAudioEffect("button", 1f);

        // 如果皮肤panel是开启的状态，则先点击一下skinpanel的no.
        if (AwardPanelController.SkinPanelGO.activeSelf)
        {
            AwardPanelController.SkinPanelGO
                .GetComponent<SkinAwardPanel>().OnNoBtnClick();
        }

        // A valid yearly subscription skips the ad. Otherwise the spin starts only from the ad's
        // completion callback, and the Toast shows when no ad is ready.
        if (SubsManager.instance.DidSubValid("com.line.physics.collection.yearly"))
        {
            StartSpin();
        }
        else
        {
            if (AdsManager.instance.isRewardedVideoValid(AdsHelper.ADMOB_REWARDVIDEO_ID))
            {
                // show reward
                AdsManager.instance.rewardedVideo(AdsHelper.ADMOB_REWARDVIDEO_ID,ADVedioFinish, null);
                GameAnalytics.NewDesignEvent("coins_click");
            }
            else
            {
                Toast.SetActive(true);
            }
        }
    }

    public void ADVedioFinish()
    {
        StartSpin();
    }

    // Update是MonoBehavior的操作函数
    void Update()
    {
        // Without a subscription, each frame switches the spin-again button between its ad-ready
        // child 1 and its not-ready child 2.
        if (!SubsManager.instance.DidSubValid("com.line.physics.collection.yearly"))
        {
            if (AdsManager.instance.isRewardedVideoValid(AdsHelper.ADMOB_REWARDVIDEO_ID))
            {
                SetLoadFinish();
            }
            else
            {
                SetLoadUnfinish();
            }
        }

        


		if (Input.GetMouseButtonDown(0))
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A tap on the close button or on the pointer does not spend the free spin.
                if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
                {
                    if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "CloseBtn" || UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "Pointer"  )
                    {
                        return;
                    }
                }
            }


            // Any other tap while a free spin remains starts it directly, with no ad or
            // subscription check.
            if (TimeLeft > 0)
            {
                TimeLeft--;
                FreeNotice.SetActive(false);
                StartSpin();
                GameAnalytics.NewDesignEvent("spin_click");
            }
        }
    }

    /// <summary>
    /// Repeats StartSpin's content-based masking of won slots on demand.
    /// </summary>
    public void ShowMask()
    {
		
        for (int i = 0; i < RandomSelectedPrizes.Count; i++)
        {
            if (PrizeAcquire.Count > 0)
            {
                foreach (var prize in PrizeAcquire)
                {
                    if (prize.content == RandomSelectedPrizes[i].content)
                    {
                        this.transform.GetChild(0).GetComponent<TurnTable>().ActiveMask(i + 1);
                    }
                }
            }
        }

    }

    public void HideSpinAgainBtn()
    {
        // Child 2 of the panel is the spin-again button.
        GameObject spinAgain = this.transform.GetChild(2).gameObject;
        spinAgain.SetActive(false);
    }

    public void ShowSpinAgainBtn()
    {
        GameObject spinAgain = this.transform.GetChild(2).gameObject;
        spinAgain.SetActive(true);

        // Subscribers spin without an ad, so the button's Image child is hidden and its Text is
        // centred.
        if (SubsManager.instance.DidSubValid("com.line.physics.collection.yearly"))
        {
            spinAgain.transform.Find("Image").gameObject.SetActive(false);
            spinAgain.transform.Find("Text").transform.localPosition = Vector3.zero;
        }

    }

    public void SetLoadUnfinish()
    {
        GameObject spinAgain = this.transform.GetChild(2).gameObject;
        // Child 1 shows when a rewarded ad is ready and child 2 when it is not; SetLoadFinish
        // swaps them back.
        spinAgain.transform.GetChild(1).gameObject.SetActive(false);
        spinAgain.transform.GetChild(2).gameObject.SetActive(true);
    }

    public void SetLoadFinish()
    {
        GameObject spinAgain = this.transform.GetChild(2).gameObject;
        spinAgain.transform.GetChild(1).gameObject.SetActive(true);
        spinAgain.transform.GetChild(2).gameObject.SetActive(false);
    }

    public void OnClosedClick()
    {
        AudioManager.Instance.PlayAudioEffect("button", 1f);
        // Listeners hear of the close before Destroy removes the panel at the end of the frame.
        EasyMessageSystem.EventManager.instance.notify("common_dialog_turntable_close", null);
        Destroy(gameObject);
    }

}
