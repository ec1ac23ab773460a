/*
 * Drives the end-of-battle result panel. Play resets state, stores the amounts and starts the
 * tweens; when the tweens finish they call ScrollDownEnd and ScoreStart by name. ScoreStart begins
 * a chain of InvokeRepeating counters: gold, then food, then BP and EXP, or time and score in
 * ENDLESS mode. Each counter, on passing its maximum, clamps, credits the amount, cancels itself
 * and starts the next one; the last counter calls ShowButton. A button handler records its choice
 * in the static m_ResultStat and calls Close, which reverses the tween. ScrollUpEnd then acts on
 * that choice and finally messages the object given to Play.
 */
using UnityEngine;
using System.Collections;
using System;

public class PanelResult : MonoBehaviour {

    /// <summary>
    /// Chooses which button group ShowButton shows and whether the food counter leads to BP/EXP or
    /// to time/score.
    /// </summary>
    public enum RESULT_TYPE
    {
        VENTURE = 0,
        ENDLESS,
        PVP,

        NONE    // << 초기화용
    };

    // 싱글턴 인스턴스 (외부함수에서 접근시 PanelResult.GetInstance() )
    static PanelResult instance;

    /// <summary>
    /// Set by the button handlers after Close and read in ScrollUpEnd once the closing tween
    /// finishes.
    /// </summary>
    public enum RESULT_STAT
    {
        CLOSE = 0,
        RETRY_VENTURE = 1,
        SELECT_VENTURE = 2,
        RETRY_ENDLESS = 3,
        RETRY_PVP = 4,
    }

    /// <summary>
    /// Static, so it is shared by every instance and keeps its value between results until Close or
    /// ResetResultStat resets it.
    /// </summary>
    public static RESULT_STAT m_ResultStat = RESULT_STAT.CLOSE;
    RESULT_TYPE m_ResultType = RESULT_TYPE.VENTURE;

    public GameObject m_Root;
    public UILabel m_GoldLabel;
    public UILabel m_FoodLabel;
    public UILabel m_ExpLabel;
    public UILabel m_BPLabel;
    public UILabel m_BonusLabelGold;
    public UILabel m_BonusLabelFood;

    public UISlicedSprite m_FaceSprite;
    public UISlicedSprite m_MarkSprite;
    public GameObject m_VentureButton;
    public GameObject m_PVPButton;
    public GameObject m_EndlessButton;
    public GameObject m_TutorialButton;
    public GameObject m_Background;

    public UISprite m_BattleSprite;
    public UILabel m_TimeLabel;
    public UILabel m_ExpLabelTitle;

    public GameObject m_NewRecordPanel;
    public UILabel m_NewRecordTime;
    public UILabel m_NewRecordGold;
    public UILabel m_NewRecordFood;
    public UILabel m_NewRecordScore;
    public GameObject m_NewRecordEffect;

    /// <summary>
    /// The m_n* fields are the values the counters are showing, the m_nMax* fields are their
    /// targets, and m_nMGold/m_nMFood are bonus amounts credited on top.
    /// </summary>
    int m_nGold = 0;
    int m_nFood = 0;
    int m_nExp = 0;
    int m_nTotalExp = 0;
    int m_nBP = 0;
    int m_nMaxGold = 0;
    int m_nMaxFood = 0;
    int m_nMaxExp = 0;
    int m_nMaxBP = 0;
    int m_nMGold = 0;
    int m_nMFood = 0;

    /// <summary>
    /// Tick interval passed to InvokeRepeating for every counter.
    /// </summary>
    float fUpdateTime = 0.0001f;
    /// <summary>
    /// Gold and food rise by this much per tick; BP and EXP rise by one. For example, with max gold
    /// 25 the label shows 0, 10 and 20, and on the fourth tick 30 &gt; 25 clamps to 25, credits 25
    /// and shows 25.
    /// </summary>
    int m_upCount = 10;
    /// <summary>
    /// Pause before the next counter starts; Stop sets it to 0 and Reset restores 0.5.
    /// </summary>
    float m_fNextTime = 0.5f;

    /// <summary>
    /// -1 means no earlier venture is recorded, and RetryVenture then does nothing.
    /// </summary>
    int m_iBeforeVentureID = -1;
    int m_iBeforeMode = -1;

    GameObject m_reciveGO;
    public GameObject m_2XSprite1;
    public GameObject m_2XSprite2;
    public GameObject m_2XSprite3;

    string m_functionName;
    
    bool m_bSuccess;

    bool m_bShow2X_1;
    bool m_bShow2X_2;
    bool m_bShow2X_3;

    bool m_bNewRecord = false;

    /// <summary>
    /// Looks the panel up in the scene on first use and caches it; if none exists, it logs an error
    /// and returns null.
    /// </summary>
    public static PanelResult GetInstance()
    {
        // 인스턴스가 없을 경우
        if (!instance) {

            // 모든 컴포넌트에서 이 스크립트를 참조하는지 찾고 참조하면 반환
            instance = FindObjectOfType(typeof(PanelResult)) as PanelResult;
            if (!instance) {
                Debug.LogError("There needs to be one active PanelResult script on a GameObject in your scene.");
            }
        }
        return instance;
    }

    public void SetBeforeVenture(int id, int mode) 
    {
        m_iBeforeVentureID = id;
        m_iBeforeMode = mode;
    }

    public void SetNewRecord(bool bNewRecord) {
        m_bNewRecord = bNewRecord;
    }

    /// <summary>
    /// Turns the tweens off and hides the labels and 2x badges so nothing plays or shows until Play
    /// and the counters turn them on.
    /// </summary>
    void Awake()
    {
        m_Root.GetComponent<TweenPosition>().enabled = false;
        m_Background.GetComponent<TweenAlpha>().enabled = false;

        m_MarkSprite.gameObject.GetComponent<TweenScale>().enabled = false;
        m_MarkSprite.gameObject.GetComponent<TweenAlpha>().enabled = false;

        m_GoldLabel.gameObject.SetActive(false);
        m_FoodLabel.gameObject.SetActive(false);
        m_ExpLabel.gameObject.SetActive(false);
        m_BPLabel.gameObject.SetActive(false);

        m_BonusLabelGold.gameObject.SetActive(false);
        m_BonusLabelFood.gameObject.SetActive(false);

        GetComponent<BoxCollider>().enabled = false;

        m_2XSprite1.SetActive(false);
        m_2XSprite2.SetActive(false);
        m_2XSprite3.SetActive(false);
    }

    /// <summary>
    /// Fills the button and new-record labels with localized strings by id, then resets the panel
    /// to zero.
    /// </summary>
    void Start()
    {
        m_VentureButton.transform.FindChild("Button_Close").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1952);
        m_VentureButton.transform.FindChild("Button_Retry").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1953);
        m_VentureButton.transform.FindChild("Button_Select").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1954);
        
        m_PVPButton.transform.FindChild("Button_Close").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1952);
        m_PVPButton.transform.FindChild("Button_Select").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1955);


        m_EndlessButton.transform.FindChild("Button_Close").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1952);
        m_EndlessButton.transform.FindChild("Button_Retry").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1953);
        
        transform.FindChild("Panel_NewRecord").FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1662);
        transform.FindChild("Panel_NewRecord").FindChild("Label_Defence_Time").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1663);
        transform.FindChild("Panel_NewRecord").FindChild("Label_Get_Resource").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1664);
        transform.FindChild("Panel_NewRecord").FindChild("Label_Score_Text").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1665);
        transform.FindChild("Panel_NewRecord").FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1053);

        Reset();
    }

    //참조할 자원정보와 미션의 성공여부를 저장
    public void Play( GameObject go, string funName, bool bSuccess, int nGold, int nFood, int nExp, int nBP, int nRP, int UseItem1, int UseItem2, int nTotalExp, int mGold, int mFood, RESULT_TYPE type)
    {
        m_ResultType = type;
        UIMng.GetInstance().HideMonsterCountPanel();

        GetComponent<BoxCollider>().enabled = true;
        
        // Reset zeroes the maxima too, so they have to be assigned after this call.
        Reset();

        m_bSuccess = bSuccess;       

        if (bSuccess)
        {           
            SoundMng.GetInstance().SendMessage("PlayMusic", "mission_complete");
            SoundMng.GetInstance().PlaySound("mission_success");

            m_FaceSprite.spriteName = "freia_2";
            m_MarkSprite.spriteName = "win";

            // Item flags choose the 2x badges shown as counters finish: badge 1 after gold, 2
            // after food, 3 after EXP; the triple item sets all three.
            if (UseItem1 == (int)ITEM.TYPE.USE_DOUBLEGOLD || UseItem2 == (int)ITEM.TYPE.USE_DOUBLEGOLD) {
                m_bShow2X_1 = true;
                m_bShow2X_2 = true;
            }
            if ( UseItem1 == (int)ITEM.TYPE.BATTLE_EXP || UseItem2 == (int)ITEM.TYPE.BATTLE_EXP) {
                m_bShow2X_3 = true;
            }
            if ( UseItem1 == (int)ITEM.TYPE.USE_TRIPLE || UseItem2 == (int)ITEM.TYPE.USE_TRIPLE) {
                m_bShow2X_1 = true;
                m_bShow2X_2 = true;
                m_bShow2X_3 = true;
            }
        }
        else
        {
            SoundMng.GetInstance().PlaySound("mission_fail");
            m_FaceSprite.spriteName = "freia_1";
            m_MarkSprite.spriteName = "fail";
        }

        //테위닝 관련
        m_Root.GetComponent<TweenPosition>().eventReceiver = gameObject;
        // The tween calls this method by name on the receiver when it finishes, so the name must
        // match a method of this class.
        m_Root.GetComponent<TweenPosition>().callWhenFinished = "ScrollDownEnd";
        m_Root.GetComponent<TweenPosition>().Play(true);

        m_MarkSprite.gameObject.GetComponent<TweenScale>().eventReceiver = gameObject;
        // The score counters start only after the win/fail mark has finished scaling in.
        m_MarkSprite.gameObject.GetComponent<TweenScale>().callWhenFinished = "ScoreStart";
        m_MarkSprite.gameObject.GetComponent<TweenScale>().Play(true);

        m_MarkSprite.gameObject.GetComponent<TweenAlpha>().Play(true);

        m_Background.GetComponent<TweenAlpha>().Play(true);

        m_nMaxGold = nGold;
        m_nMaxFood = nFood;
        m_nMaxExp = nExp;
        m_nMaxBP = nBP;
        m_nTotalExp = nTotalExp;
        m_nMGold = mGold;
        m_nMFood = mFood;

        m_reciveGO = go;
        m_functionName = funName;
        // In ENDLESS mode the bonus amounts become the counted gold and food and the bonus is
        // zeroed, so no Bonus label shows and nothing is credited twice. For example, mGold 500
        // gives a gold target of 500 and a gold bonus of 0.
        if (m_ResultType == RESULT_TYPE.ENDLESS)
        {
            m_BattleSprite.gameObject.SetActive(false);
            m_TimeLabel.gameObject.SetActive(true);
            m_ExpLabelTitle.text = "Score";
            m_nMaxGold = m_nMGold;
            m_nMaxFood = m_nMFood;
            m_nMGold = 0;
            m_nMFood = 0;
        }
        else
        {
            m_BattleSprite.gameObject.SetActive(true);
            m_TimeLabel.gameObject.SetActive(false);
            m_ExpLabelTitle.text = "EXP";
        }


    }
    void ScrollDownEnd()
    {
        UIMng.SetRunningPack( false );

        ObjectMng.GetInstance().GearLevelUpButton( true );

        if ( m_bSuccess )
        {
            ObjectMng.GetInstance().CreateSfx( (int)SFX.TYPE.CLEAR_MISSION, null, false, false );
        }
    }

    /// <summary>
    /// Shakes the panel, then starts the gold counter, which begins the chain of counters.
    /// </summary>
    void ScoreStart()
    {
        Hashtable args = new Hashtable();
        args.Add("x", 0.008f);
        args.Add("y", 0.009f);
        args.Add("time", 0.3f);
        iTween.ShakePosition(m_Root.gameObject, args);


        m_GoldLabel.gameObject.SetActive(true);
        InvokeRepeating("GoldUpdate", fUpdateTime, fUpdateTime);
    }

    void GoldUpdate()
    {
        // The strict > means the finish branch runs on the tick after the counter has passed the
        // maximum. The amount is credited once, because the invoke is cancelled here.
        if (m_nGold > m_nMaxGold)   // 다 올림
        {
            m_nGold = m_nMaxGold;
            CollectionMng.GetInstance().AddGold(m_nGold);
            CancelInvoke("GoldUpdate");

            m_FoodLabel.gameObject.SetActive(true);
            StartCoroutine(NextShow(m_fNextTime, "FoodUpdate"));
            
            if (m_bShow2X_1) m_2XSprite1.SetActive(true);

            // The bonus is credited separately from the counted gold and only shown when positive.
            if (m_nMGold > 0) {
                m_BonusLabelGold.gameObject.SetActive(true);
                m_BonusLabelGold.text = StringMng.GetInstance().SumString("Bonus +",Util.GetInstance().GetNumberFormat(m_nMGold));
                CollectionMng.GetInstance().AddGold(m_nMGold);
            }
        }

        if (m_bSuccess)
        {
            m_GoldLabel.text = Util.GetInstance().GetNumberFormat(m_nGold);
        }
        else
        {
            m_GoldLabel.text = Util.GetInstance().GetNumberFormat(m_nGold);
        }

        // The value is raised after it is displayed, so the clamped maximum is what the label ends
        // on.
        m_nGold += m_upCount;
    }

    void FoodUpdate()
    {
        if (m_nFood > m_nMaxFood)   // 다 올림
        {
            m_nFood = m_nMaxFood;
            CollectionMng.GetInstance().AddFood(m_nFood);
            CancelInvoke("FoodUpdate");

            m_BPLabel.gameObject.SetActive(true);

            // In ENDLESS mode the BP label is reused for the play time, and the EXP label for the
            // score.
            if (m_ResultType == RESULT_TYPE.ENDLESS) {
                StartCoroutine(NextShow(m_fNextTime, "TimeUpdate"));
            }
            else {
                StartCoroutine(NextShow(m_fNextTime, "BPUpdate"));
            }

            if (m_bShow2X_2) m_2XSprite2.SetActive(true);

            if (m_nMFood > 0) {
                m_BonusLabelFood.gameObject.SetActive(true);
                m_BonusLabelFood.text = StringMng.GetInstance().SumString("Bonus +",Util.GetInstance().GetNumberFormat(m_nMFood));
                CollectionMng.GetInstance().AddFood(m_nMFood);
            }
        }

        if (m_bSuccess)
        {
            m_FoodLabel.text = Util.GetInstance().GetNumberFormat(m_nFood);
        }
        else
        {
            m_FoodLabel.text = Util.GetInstance().GetNumberFormat(m_nFood);
        }

        m_nFood += m_upCount;
    }

    /// <summary>
    /// Uses m_nBP only as a tick count. The first tick shows the time and raises it to 1, and the
    /// second tick cancels itself and starts the score step.
    /// </summary>
    void TimeUpdate()
    {
        if (m_nBP >= 1)
        {
            CancelInvoke("TimeUpdate");

            m_ExpLabel.gameObject.SetActive(true);
            StartCoroutine(NextShow(m_fNextTime, "ScoreUpdate"));
        }

        float fPlayTime = EndlessVenture.GetInstance().GetPlayTime();
        int min =(int)( fPlayTime / 60);
        int sec = (int)( fPlayTime % 60 );
        // The pieces are minutes, seconds and hundredths. For example, 125.5 seconds gives 2, 5
        // and 50, shown as 02:05:50.
        int msec = (int) ((fPlayTime*100) % 100);
        
        m_BPLabel.text = StringMng.GetInstance().SumString(string.Format("{0:D2}", min), ":", string.Format("{0:D2}", sec), ":", string.Format("{0:D2}", msec));

        m_nBP++;
            
    }
    /// <summary>
    /// Like TimeUpdate, this uses m_nExp as a tick count and shows the final score, finishing on
    /// its second tick.
    /// </summary>
    void ScoreUpdate()
    {
        if (m_nExp >= 1)
        {
            CancelInvoke("ScoreUpdate");

            m_ExpLabel.gameObject.SetActive(true);
            StartCoroutine(ShowButton());
        }

        m_ExpLabel.text = Util.GetInstance().GetNumberFormat(EndlessVenture.GetInstance().GetScore());
        m_nExp++;
    }

    /// <summary>
    /// Counts BP up by one per tick, credits the total once past the maximum, then starts the EXP
    /// counter.
    /// </summary>
    void BPUpdate()
    {
        if (m_nBP > m_nMaxBP)   // 다 올림
        {
            m_nBP = m_nMaxBP;
            CollectionMng.GetInstance().AddBP(m_nBP);
            CancelInvoke("BPUpdate");

            m_ExpLabel.gameObject.SetActive(true);
            StartCoroutine(NextShow(m_fNextTime, "ExpUpdate"));
        }

        if (m_bSuccess)
        {
            m_BPLabel.text = Util.GetInstance().GetNumberFormat(m_nBP);
        }
        else
        {
            m_BPLabel.text = Util.GetInstance().GetNumberFormat(m_nBP);
        }
        m_nBP++;
    }

    void ExpUpdate()
    {
        if (m_nExp > m_nMaxExp)   // 다 올림
        {
            m_nExp = m_nMaxExp;

            // Sets the player's EXP to the total passed to Play instead of adding to it, and only
            // for a win outside ATTACK games.
            if (m_bSuccess && GameMng.GAME_TYPE !=  GAMETYPE.GameType.ATTACK ) {
                CollectionMng.GetInstance().SetPlayerExp(m_nTotalExp);
            }


            CancelInvoke("ExpUpdate");
            StartCoroutine(ShowButton());

            if (m_bShow2X_3) m_2XSprite3.SetActive(true);
        }

        m_ExpLabel.text = Util.GetInstance().GetNumberFormat(m_nExp);
        m_nExp++;
    }

    /// <summary>
    /// Waits the delay, then starts the named counter at the shared tick rate.
    /// </summary>
    IEnumerator NextShow(float fDelay, string strFunction)
    {
        yield return new WaitForSeconds(fDelay);
        InvokeRepeating(strFunction, fUpdateTime, fUpdateTime);
    }

    /// <summary>
    /// Runs when the last counter finishes. It releases the monster model, waits half a second, may
    /// offer the extra reward, shows the new-record panel if flagged, and then shows the buttons
    /// for the result type.
    /// </summary>
    IEnumerator ShowButton()
    {
        VenturePack.GetInstance().ReleaseMonsterPackModel();

        yield return new WaitForSeconds(0.5f);

        if (EndlessVenture.GetInstance().IsEndlessVenture() == false &&
            m_bSuccess == true &&
            GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK &&
            NewTutorialMng.bRunning == false)
        {
            UIMng.GetInstance().ShowAddReward();
        }

        if (m_bNewRecord) {
            m_bNewRecord = false;
            m_NewRecordPanel.gameObject.SetActive(true);
            m_NewRecordGold.text = m_nMaxGold.ToString();
            m_NewRecordFood.text = m_nMaxFood.ToString();
            // Copies what the time and score labels already show, which in ENDLESS mode are the
            // play time and the score.
            m_NewRecordTime.text = m_BPLabel.text;
            m_NewRecordScore.text = m_ExpLabel.text;
            ObjectMng.GetInstance().CreateSfx((int)SFX.TYPE.CLEAR_MISSION, m_NewRecordEffect.transform.position);
        }
        
        // NONE matches no case, so no button group is shown.
        switch (m_ResultType)
        {
            case RESULT_TYPE.VENTURE :
                m_VentureButton.SetActive(true);
                m_EndlessButton.SetActive(false);
                m_PVPButton.SetActive(false);
                if (NewTutorialMng.bRunning)
                {
                    m_TutorialButton.SetActive(true);
                }
                else
                {
                    m_TutorialButton.SetActive(false);
                }
                break;
            case RESULT_TYPE.ENDLESS :
                m_VentureButton.SetActive(false);
                m_EndlessButton.SetActive(true);
                m_PVPButton.SetActive(false);
                break;
            case RESULT_TYPE.PVP :        
                m_VentureButton.SetActive(false);
                m_EndlessButton.SetActive(false);
                m_PVPButton.SetActive(true);
                break;
        }
    }

    void CloseNewRecord() {
        m_NewRecordPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the in-battle buttons and returns counters, labels, badges and buttons to their
    /// starting state. Play calls it before setting new values.
    /// </summary>
    void Reset()
    {
        FrequenceButton.GetInstance().ResetFrequenceTime();
        FrequenceButton.GetInstance().gameObject.SetActive(false);
        SceneMng.GetInstance().m_GiveUpButton.gameObject.SetActive(false);

        m_MarkSprite.gameObject.GetComponent<TweenScale>().Reset();
        m_MarkSprite.gameObject.GetComponent<TweenAlpha>().Reset();
        m_nGold = m_nFood = m_nExp = m_nMaxGold = m_nMaxFood = m_nMaxExp = m_nMGold = m_nMFood =0;
        m_nBP = m_nMaxBP = 0;

        m_GoldLabel.text = "0";
        m_FoodLabel.text = "0";
        m_ExpLabel.text = "0";
        m_BPLabel.text = "0";

        m_BonusLabelGold.text = "0";
        m_BonusLabelFood.text = "0";
        m_bShow2X_1 = false;
        m_bShow2X_2 = false;
        m_bShow2X_3 = false;
        m_2XSprite1.SetActive(false);
        m_2XSprite2.SetActive(false);
        m_2XSprite3.SetActive(false);

        m_VentureButton.SetActive(false);
        m_EndlessButton.SetActive(false);
        m_PVPButton.SetActive(false);
        m_TutorialButton.SetActive(false);


        m_fNextTime = 0.5f;
        m_bNewRecord = false;
    }

    /// <summary>
    /// Skips the counting by setting each value to its maximum. A running counter then shows the
    /// maximum and finishes on its next tick, and m_fNextTime 0 removes the pause between counters.
    /// </summary>
    public void Stop()
    {
        m_fNextTime = 0;
        m_nGold = m_nMaxGold;
        m_nFood = m_nMaxFood;
        m_nExp = m_nMaxExp;
        m_nBP = m_nMaxBP;
    }
    /// <summary>
    /// Resets the choice to CLOSE, then runs the position tween backwards so ScrollUpEnd runs when
    /// it ends. After a first-run loss outside ATTACK games, it shows a message picked by adding a
    /// random offset to a base string id.
    /// </summary>
    public void Close()
    {
        m_ResultStat = RESULT_STAT.CLOSE;
        if (GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK) {
            Floor.AllRespawnHero();
        }
        else {
            AttackSelectUI.m_IsInvasionEnd = true;
        }

        SceneMng.GetInstance().ShowMenu();

        m_VentureButton.SetActive(false);
        m_EndlessButton.SetActive(false);
        m_PVPButton.SetActive(false);


        // 테위닝 관련됨
        m_Root.GetComponent<TweenPosition>().callWhenFinished = "ScrollUpEnd";
        m_Root.GetComponent<TweenPosition>().Play(false);

        m_Background.GetComponent<TweenAlpha>().Play(false);

        Util.GetInstance().Optimization();
        if (m_bSuccess == false && VentureLoader.GetInstance().IsRunFirst() 
            && GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK) {
            int messageNumber = MersenTwister.RandomRange(0, 3); ;
            messageNumber += 1944;
            SceneMng.GetInstance().ShowMessageFromSever(StringMng.GetInstance().Get(messageNumber));
        }



    }

    public void OnRetryVenture()
    {
        Close();
        // Close sets m_ResultStat to CLOSE, so the choice has to be assigned after it; ScrollUpEnd
        // reads it once the tween ends.
        m_ResultStat = RESULT_STAT.RETRY_VENTURE;
    }

    public void OnVentureSelect()
    {
        Close();
        m_ResultStat = RESULT_STAT.SELECT_VENTURE;
    }

    public void OnPVPSelect()
    {
        Close();
        m_ResultStat = RESULT_STAT.RETRY_PVP;
    }

    public void OnRetryEndless()
    {
        Close();
        m_ResultStat = RESULT_STAT.RETRY_ENDLESS;
    }


    /// <summary>
    /// When the current or previous chapter's ventures are not loaded, it asks the server for the
    /// id range from just after checkChapter-1's last id through startChapter's last id. For
    /// example, in chapter 3 with chapter 2 unloaded, the range covers chapters 2 and 3.
    /// </summary>
    public void ShowVentureSelect()
    {
        if (GameMng.m_venLoadflag[GameMng.m_curChapter] == false || GameMng.m_venLoadflag[GameMng.m_curChapter - 1] == false)
        {
            int startChapter = GameMng.m_curChapter;
            int checkChapter = startChapter;
            
            if (startChapter != 1 && GameMng.m_venLoadflag[startChapter - 1] == false) {
                checkChapter = startChapter - 1;
            }
            CS_SUCC_VENTURELIST pakcet = new CS_SUCC_VENTURELIST(VentureLoader.VentureEndID[checkChapter - 1] + 1, VentureLoader.VentureEndID[startChapter], startChapter, checkChapter);
            ConnectMng.GetInstance().SendPacket(pakcet, new string[] { Util.GetName(typeof(SC_SUCC_VENTURELIST)) });
        }
        else
        {
            UIMng.GetInstance().HideVentureSelect();
            UIMng.GetInstance().ShowVenture();
        }
    } 
       
    //재도전하기
    public void RetryVenture()
    {
        // Needs a venture recorded through SetBeforeVenture; after a plain close, ScrollUpEnd
        // clears it to -1.
        if (m_iBeforeVentureID == -1 || m_iBeforeMode == -1)
        {
            return;
        }

        // Stops with a message when the venture costs more than the current mobility.
        if( VentureLoader.GetInstance().GetVenture( m_iBeforeVentureID ).iCost > CollectionMng.GetInstance().GetMobilty() )
        {
            UIMng.GetInstance().LowActingPowerMessage();
            return;
        }

        {
            VentureGrid.SelectedIndex = m_iBeforeVentureID;
            SetBeforeVenture(m_iBeforeVentureID, m_iBeforeMode);
            VentrueUI.OnStart( VenturePack.GetInstance().GetVenturePack( m_iBeforeVentureID ) , m_iBeforeMode);
        }

    }

    /// <summary>
    /// Checks stamina first; with an empty attack slot it asks yes/no with GoHeroAttackBatch as the
    /// callback name on this object, otherwise it opens attack support.
    /// </summary>
    public void ShowAttackSupport()
    {
        //--------------------------------------------------
        //  체력검사
        if( CollectionMng.GetInstance().GetStamina() < HeroMng.GetInstance().GetAttackStamia() )
        {
            UIMng.GetInstance().LowStaminaMessage();
            return;
        }

        //--------------------------------------------------
        //  비어있는슬롯 검사
        if (HeroMng.GetInstance().IsAttackSlotEmpty())
        {
            SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "GoHeroAttackBatch", string.Empty, StringMng.GetInstance().Get(1072));
        }
        else
        {
            UIMng.GetInstance().ShowAttackSupport(AttackSupportUI.Type.KEEP);
        }
    }

    //재도전하기
    public void RetryEndless()
    {
        Util.GetInstance().Optimization();
        // Checks the cost of one endless run against mobility, then sends the start request and
        // waits for SC_INFINITE_START.
        int nCost = EndlessVenture.GetInstance().GetCost(1);
        if( nCost > CollectionMng.GetInstance().GetMobilty() )
        {
            MessageMng.GetInstance().AddMessageBox_None( StringMng.GetInstance().Get(1659,new string[]{nCost.ToString()}) );
            return;
        }

        CS_INFINITE_START pakcet = new CS_INFINITE_START( 1 );
        ConnectMng.GetInstance().SendPacket(pakcet, new string[] { Util.GetName(typeof(SC_INFINITE_START)) });
    }

    public void ResetResultStat()
    {
        m_ResultStat = RESULT_STAT.CLOSE;
    }
    /// <summary>
    /// Runs when the closing tween ends. It restores heroes and gear, hides the labels, resets
    /// endless data, acts on m_ResultStat, and then calls the receiver from Play.
    /// </summary>
    void ScrollUpEnd()
    {
        ObjectMng.GetInstance().AllGearSkillForceReady();
        ObjectMng.GetInstance().AllHeroRecovery();

        GetComponent<BoxCollider>().enabled = false;

        m_GoldLabel.gameObject.SetActive(false);
        m_FoodLabel.gameObject.SetActive(false);
        m_ExpLabel.gameObject.SetActive(false);
        m_BPLabel.gameObject.SetActive(false);

        m_BonusLabelGold.gameObject.SetActive(false);
        m_BonusLabelFood.gameObject.SetActive(false);

        if (NewTutorialMng.bRunning)
        {
            NewTutorialMng.GetInstance().Show();
        }

        HeroMng.GetInstance().RunRemoveList();

        SceneMng.GetInstance().m_GameMng.GetComponent<OverLookMng>().ReStart();

        EndlessVenture.GetInstance().InitData(false);

        switch (m_ResultStat)
        {
            case RESULT_STAT.CLOSE :
                // A plain close forgets the earlier venture, so a later RetryVenture returns
                // early.
                SetBeforeVenture(-1, -1);
                break;
            case RESULT_STAT.SELECT_VENTURE :
                ShowVentureSelect();
                break;
            case RESULT_STAT.RETRY_VENTURE :
                RetryVenture();
                break;
            case RESULT_STAT.RETRY_ENDLESS :
                RetryEndless();
                break;
            case RESULT_STAT.RETRY_PVP :
                break;
                
        }


        // Unity's bool check skips a receiver that was never set or has since been destroyed.
        if (m_reciveGO) {
            m_reciveGO.SendMessage(m_functionName);
        }
    }

    void Update()
    {
    }
}
