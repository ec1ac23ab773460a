/*
 * Keeps the player's resources, meters and status in one scene singleton, and shows each change on
 * NGUI labels, sliders and floating number pop-ups. Gold and food are capped by amounts looked up
 * from ResourceUpTable by level, so the max levels should be set before the values. Gold and food
 * changes also refresh the buttons on the floors at stair 1 (food) and stair 2 (gold). Stamina,
 * mobility, exp and shield time are set from outside and shown as "current / max" text and slider
 * ratios. A coroutine that restarts itself counts the shield timer down each second, and DateTime
 * stamps plus Invoke delays decide when gold and food can next be collected.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CollectionMng : MonoBehaviour
{
	/// <summary>
	/// Current amounts. SetGold, SetFood, AddGold and AddFood keep gold and food at or below their
	/// caps, while BP and CP are only floored at zero when spent.
	/// </summary>
	private int m_Gold;
	private int m_Food;
	private int m_BP;
	private int m_CP;
	private int m_RP;

	/// <summary>
	/// Upgrade levels used as keys into ResourceUpTable; the matching amounts below change only
	/// through the Set*Level methods.
	/// </summary>
	private int m_GoldMaxLevel;
	private int m_GoldProductLevel;
	private int m_FoodMaxLevel;
	private int m_FoodProductLevel;

	/// <summary>
	/// Caps for gold and food, and also the slider denominators in UpdateGold and UpdateFood.
	/// </summary>
	private int m_GoldMaxAmount;
	private int m_FoodMaxAmount;

	/// <summary>
	/// Per-level production amounts, shown on the floors and used as the per-minute divisor in
	/// GetRemainGoldTime and GetRemainFoodTime.
	/// </summary>
	private int m_GoldProduct;
	private int m_FoodProduct;

	private int m_MaxMobility;
	private int m_MaxStamina;

	/// <summary>
	/// Once the clock reaches these stamps, isPopFood and isPopGold report that the resource can be
	/// collected again.
	/// </summary>
	private DateTime m_FoodDate;
	private DateTime m_GoldDate;

	bool m_bPeace = false;

	public GameObject lableGold;
	public GameObject lableFood;
	public GameObject lableBP;
	public GameObject lableCP;
	public UILabel lableMobility;
	public UISlider sliderMobility;
	public UILabel lableStamina;
	public UISlider sliderStamina;
	public UISlider sliderExp;

	public GameObject NumberHUD_Gold;
	public GameObject NumberHUD_Food;
	public GameObject NumberHUD_CP;

	public UISlider sliderGold;
	public UISlider sliderFood;

	public UILabel labelShield;
	public UILabel labelExpName;
	public UILabel labelID;
	public UILabel labelRank;

	public GameObject Coin_Cry;

	private int m_PlayerLevel;
	private int m_PlayerExp;
	private int m_PlayerNextExp;
	public GameObject lablePlayerLV;
	public GameObject lablePlayerExp;

	/// <summary>
	/// These start at 30 before any other value is set. Max mobility starts at 0, which keeps
	/// UpdateMobilityUI from drawing until a max is supplied.
	/// </summary>
	private int m_CurrentMobility = 30;
	private int m_CurrentStamina = 30;

	/// <summary>
	/// A minute value of -1 means no shield is active; IsShiled and DecreaseSec both test for it.
	/// </summary>
	private int m_nShieldLeftMin = -1;
	private int m_nShieldLeftSec = -1;

	private PlayerTable.CPlayerTable		m_PlayerTable;


	/// <summary>
	/// GetInstance caches the first CollectionMng found in the scene. When none exists it logs an
	/// error and returns null, so callers get null rather than an exception.
	/// </summary>
	static CollectionMng instance; 
	public static CollectionMng GetInstance()
	{
		if(!instance)
		{
			instance = FindObjectOfType(typeof(CollectionMng)) as CollectionMng;
			if (!instance)
			{
				Debug.LogError ("There needs to be one active Util script on a GameObject in your scene.");
			}
		}
		return instance;
	}

	/// <summary>
	/// Checks only the cached field. It is false until GetInstance has found an instance, and also
	/// false after that object is destroyed, because of Unity's overloaded null comparison.
	/// </summary>
	public static bool IsVailed()
	{
		if(instance != null)
		{
			return true;
		}
		else
		{
			return false;
		}	
	}

	/// <summary>
	/// The table is created here, before Start, so SetPlayerLevel and GetNextFloorNeedLevel can use
	/// it; both still guard against null.
	/// </summary>
	void Awake()
	{
		m_PlayerTable = new PlayerTable.CPlayerTable();
	}

	void Start()
	{
   	}

	/// <summary>
	/// Sets max then product for gold, then the same for food; each setter looks up its own amount
	/// and refreshes its own UI.
	/// </summary>
	public void SetResLevel(int goldProductLevel, int goldMaxLevel, int foodProductLevel, int foodMaxLevel)
	{
		SetGoldMaxLevel(goldMaxLevel);
		SetGoldProductLevel (goldProductLevel);
		SetFoodMaxLevel (foodMaxLevel);
		SetFoodProductLevel (foodProductLevel);
	}

	/// <summary>
	/// Public static costs, shared by every instance and changeable from anywhere.
	/// </summary>
	public static int AttackFindCostGold = 1000;
	public static int AttackFindCostFood = 1000;

	public void SetPeace(bool bPeace)
	{
		m_bPeace = bPeace;
	}

	public bool IsPeaceMode()
	{
		return m_bPeace;
	}

	public int GetGoldMaxLevel()
	{
		return m_GoldMaxLevel;
	}

	public int GetGoldProductLevel()
	{
		return m_GoldProductLevel;
	}

	public int GetFoodMaxLevel()
	{
		return m_FoodMaxLevel;
	}

	public int GetFoodProductLevel()
	{
		return m_FoodProductLevel;
	}

	public int GetGoldProduct()
	{
		return m_GoldProduct;
	}

	public int GetFoodProduct()
	{
		return m_FoodProduct;
	}
	

	/// <summary>
	/// The cap is looked up first so that UpdateGold draws the slider against the new cap. Current
	/// gold is not re-clamped here, so a lower cap can leave gold above it until the next SetGold
	/// or AddGold.
	/// </summary>
	public void SetGoldMaxLevel(int goldMaxLevel)
	{
		m_GoldMaxLevel = goldMaxLevel;
		m_GoldMaxAmount = ResourceUpTable.GetInstance().GetGoldMax (m_GoldMaxLevel).amount;
		UpdateGold();
	}

	public void SetGoldProductLevel(int goldProductLevel)
	{
		m_GoldProductLevel = goldProductLevel;
		m_GoldProduct = ResourceUpTable.GetInstance().GetGoldProduct (m_GoldProductLevel).amount;
		UpdateGoldProductText ();
	}

	public void SetFoodMaxLevel(int foodMaxLevel)
	{
		m_FoodMaxLevel = foodMaxLevel;
		m_FoodMaxAmount = ResourceUpTable.GetInstance().GetFoodMax (m_FoodMaxLevel).amount;
		UpdateFood();
	}

	public void SetFoodProductLevel(int foodProductLevel)
	{
		m_FoodProductLevel = foodProductLevel;
		m_FoodProduct = ResourceUpTable.GetInstance().GetFoodProduct (m_FoodProductLevel).amount;
		UpdateFoodProductText ();
	}

	public void AddMobility(int nValue)
	{
		m_CurrentMobility += nValue;
		UpdateMobilityUI();
	}
	
	/// <summary>
	/// Refuses with no change when the cost is more than what remains. For example, with 5 left a
	/// cost of 6 returns false, while a cost of 5 leaves 0 and returns true.
	/// </summary>
	public bool UseMobility(int nValue)
	{
		if (m_CurrentMobility - nValue < 0)
		{
			return false;
		}

		m_CurrentMobility -= nValue;
		UpdateMobilityUI();
		return true;
	}

	public void SetCurrentMobility(int nValue)
	{
		m_CurrentMobility = nValue;
		UpdateMobilityUI();
	}

	public void SetCurrentStamina(int nValue)
	{
		m_CurrentStamina = nValue;
		UpdateStaminaUI();
	}
	
	/// <summary>
	/// Skipped while the max is zero or less. This avoids dividing by zero in the slider ratio and
	/// leaves the label untouched until SetMobilty(_m, nMax) supplies a max.
	/// </summary>
	void UpdateMobilityUI()
	{
		if (m_MaxMobility <= 0)
		{
			return;
		}
		lableMobility.text = string.Format("{0} / {1}", m_CurrentMobility.ToString(), m_MaxMobility.ToString());

		sliderMobility.sliderValue = m_CurrentMobility / (float)m_MaxMobility;
	}
	
	public void SetStamina(int nValue)
	{
		m_CurrentStamina = nValue;
		UpdateStaminaUI();
	}

	/// <summary>
	/// Sets current and max together, so the label and slider ratio are redrawn against the new max
	/// in one step.
	/// </summary>
	public void SetStamina(int nValue, int nMax)
	{
		m_CurrentStamina = nValue;
		m_MaxStamina = nMax;
		UpdateStaminaUI();
	}
	
	public void AddStamina(int nValue)
	{
		m_CurrentStamina += nValue;
		UpdateStaminaUI();
	}
	
	public bool UseStamina(int nValue)
	{
		if (m_CurrentStamina - nValue < 0)
		{
			return false;
		}
		
		m_CurrentStamina -= nValue;
		UpdateStaminaUI();
		return true;
	}

	void UpdateStaminaUI()
	{
		lableStamina.text = string.Format("{0} / {1}", m_CurrentStamina.ToString(), m_MaxStamina.ToString());
		
		sliderStamina.sliderValue = m_CurrentStamina / (float)m_MaxStamina;
	}

	/// <summary>
	/// Returns -1 when full. Otherwise it gives five minutes per missing point, in milliseconds;
	/// for example, max 30 and current 27 give 3 × 300000 = 900000.
	/// </summary>
	public long GetRemainStaminaTime()
	{
		if (m_MaxStamina == m_CurrentStamina)
		{
			return -1;
		}
		
		int nNeed = m_MaxStamina - m_CurrentStamina;
		long lNeedMiliSec = nNeed * 5 * 60 * 1000;
		return lNeedMiliSec;
	}
	
	/// <summary>
	/// remainMin is the minutes needed to fill the gap at m_GoldProduct per minute, and subMin is
	/// only the minutes component of the time left until m_GoldDate. For example, cap 1000, gold
	/// 400 and product 100 give remainMin 6; with m_GoldDate 2 minutes ahead the result is (6 − 2)
	/// × 60000 = 240000. The method returns -1 when gold equals the cap or subMin already reaches
	/// remainMin.
	/// </summary>
	public long GetRemainGoldTime()
	{
		if (m_GoldMaxAmount == m_Gold)
		{
			return -1;
		}
		
		int subMin = (m_GoldDate - DateTime.Now).Minutes;
		int remainMin = (m_GoldMaxAmount - m_Gold) / m_GoldProduct;
		
		if (subMin >= remainMin)
		{
			return -1;
		}
		
		return (remainMin - subMin) * 60 * 1000;
	}

	/// <summary>
	/// Same calculation as GetRemainGoldTime, applied to food, with its intermediate values logged.
	/// </summary>
	public long GetRemainFoodTime()
	{
		Debug.Log ("Remainm_FoodMaxAmount"+m_FoodMaxAmount);
		Debug.Log ("Remainm_Food"+m_Food);
		if (m_FoodMaxAmount == m_Food)
			return -1;
		
		int subMin = (m_FoodDate - DateTime.Now).Minutes;
		Debug.Log ("RemainsubMin"+subMin);
		int remainMin = (m_FoodMaxAmount - m_Food) / m_FoodProduct;
		Debug.Log ("RemainremainMin"+remainMin);
		if (subMin >= remainMin)
			return -1;
		
		return (remainMin - subMin) * 60 * 1000;
	}
	
	public long GetRemainMobilityTime()
	{
		if (m_MaxMobility == m_CurrentMobility)
		{
			return -1;
		}
		
		int nNeed = m_MaxMobility - m_CurrentMobility;
		long lNeedMiliSec = nNeed * 5 * 60 * 1000;
		return lNeedMiliSec;
	}
	
	
	void Update () 
	{
	}

	/// <summary>
	/// Both RP setters redraw the rank label through SetRankPoint.
	/// </summary>
	public void SetRP( int nRP)
	{
		m_RP = nRP;
		SetRankPoint ();
	}
	
	public void AddRP(int nRP)
	{
		m_RP += nRP;
		SetRankPoint ();
	}

	public int GetRP ()
	{
		return m_RP;
	}

	public void SetBP(int nBP)
	{
		m_BP = nBP;
		UpdateBP();
	}
	
	public void AddBP(int nBP)
	{
		m_BP += nBP;
		UpdateBP();
	}

	/// <summary>
	/// Unlike UseGold, spending BP never fails: an overdraw is clamped to 0.
	/// </summary>
	public void UseBP(int nBP)
	{
		m_BP -= nBP;

		if (m_BP < 0)
		{
			m_BP = 0;
		}
		UpdateBP();
	}

	public int GetBP()
	{
		return m_BP;
	}

	public void SetMobaCoin(int nCP)
	{
		m_CP = nCP;
		UpdateCP();
	}

	public void SetCP(int nCP)
	{
		m_CP = nCP;
		UpdateCP();
	}
	
	public void AddCP(int nCP)
	{
		m_CP += nCP;
		UpdateCP();
	}

	/// <summary>
	/// Clamped at 0 like UseBP, but the pop-up always shows the full requested amount. For example,
	/// holding 50 CP and spending 80 leaves 0 and shows -80.
	/// </summary>
	public void UseCP(int nCP)
	{
		m_CP -= nCP;
		
		if( m_CP < 0)
		{
			m_CP = 0;
		}
		UpdateCP();

		ShowGetResource(NumberHUD_CP, lableCP, -nCP );
	}

	public int GetCP()
	{
		return m_CP;
	}

	/// <summary>
	/// Only the upper bound is enforced. After the label and slider are drawn, the gold floor
	/// button is refreshed.
	/// </summary>
	public void SetGold(int nValue)
	{
		m_Gold = nValue;
		if( m_Gold > m_GoldMaxAmount)
		{
			m_Gold = m_GoldMaxAmount;
		}
		UpdateGold();
		SetGoldButton ();
	}

	public int GetGold()
	{
		return m_Gold;
	}

	public int GetFood()
	{
		return m_Food;
	}
	
	public int GetMaxGold()
	{
		return m_GoldMaxAmount;
	}
	
	public int GetMaxFood()
	{
		return m_FoodMaxAmount;
	}
	
	public void SetFood(int nValue)
	{
		m_Food = nValue;
		if( m_Food > m_FoodMaxAmount)
		{
			m_Food = m_FoodMaxAmount;
		}
		UpdateFood();
		SetFoodButton ();
	}
	
	/// <summary>
	/// The pop-up appears only for a positive gain that stays within the cap. For example, with cap
	/// 1000 and gold 900, adding 200 stores 1000 and shows nothing.
	/// </summary>
	public void AddGold(int nValue)
	{
		bool bPlaySound = true;
		m_Gold += nValue;
		if ( nValue <= 0 )
		{
			bPlaySound = false;
		}
		if( m_Gold > m_GoldMaxAmount)
		{
			bPlaySound = false;
			m_Gold = m_GoldMaxAmount;
		}
		UpdateGold();
		SetGoldButton ();

		if ( bPlaySound )
		{
			ShowGetResource(NumberHUD_Gold, lableGold, nValue );
		}
	}

	/// <summary>
	/// Does nothing unless both the game panel and the given HUD object are active. Zero takes the
	/// minus branch. The alpha tweens in the children and the scale and position tweens on the HUD
	/// are reset and replayed, so the pop-up starts over on each call.
	/// </summary>
	void ShowGetResource(GameObject NumberHUD, GameObject label, int nValue )
	{
		if( !SceneMng.m_GamePanel.activeSelf)
		{
			return;
		}
		if( !NumberHUD.activeSelf)
		{
			return;
		}

		String strValue = Util.GetInstance().GetNumberFormat( Mathf.Abs(nValue) );
		UILabel lable = NumberHUD.GetComponent<UILabel>();
		if(nValue > 0 )
		{
			lable.text = string.Format("+{0}", strValue );
		}
		else
		{
			lable.text = string.Format("-{0}", strValue );
		}

		TweenAlpha[] tweens = NumberHUD.GetComponentsInChildren<TweenAlpha>();
		foreach( TweenAlpha tween in tweens )
		{
			tween.Reset();
			tween.Play(true);
		}
		
		TweenScale tweenScale = NumberHUD.GetComponent<TweenScale>();
		TweenPosition tweenPos = NumberHUD.GetComponent<TweenPosition>();
		tweenScale.Reset();
		tweenScale.Play(true);
		tweenPos.Reset();
		tweenPos.Play(true);
	}

	/// <summary>
	/// Hides the food pop-up label by setting its alpha to zero; the gold and CP versions below do
	/// the same for their labels.
	/// </summary>
	void EndNumFood()
	{
		NumberHUD_Food.GetComponent<UILabel>().alpha = 0.0f;
	}
	
	void EndNumGold()
	{
		NumberHUD_Gold.GetComponent<UILabel>().alpha = 0.0f;
	}
	
	void EndNumCP()
	{
		NumberHUD_CP.GetComponent<UILabel>().alpha = 0.0f;
	}

	/// <summary>
	/// Fails with no change when gold would go negative; on success the loss is shown as a negative
	/// pop-up.
	/// </summary>
	public bool UseGold(int nValue)
	{
		if(m_Gold-nValue < 0)
			return false;
		
		m_Gold -= nValue;
		UpdateGold();
		SetGoldButton ();
		ShowGetResource(NumberHUD_Gold, lableGold, -nValue );
		
		return true;
	}
	
	public void AddFood(int nValue)
	{
		bool bPlaySound = true;

		m_Food += nValue;
		if ( nValue <= 0 )
		{
			bPlaySound = false;
		}
		if( m_Food > m_FoodMaxAmount)
		{
			bPlaySound = false;
			m_Food = m_FoodMaxAmount;
		}
		UpdateFood();
		SetFoodButton ();

		if ( bPlaySound )
		{
			ShowGetResource(NumberHUD_Food, lableFood, nValue );
		}
	}
	
	public bool UseFood(int nValue)
	{
		if(m_Food-nValue < 0)
			return false;
		
		m_Food -= nValue;
		UpdateFood();
		SetFoodButton ();
		
		ShowGetResource(NumberHUD_Food, lableFood, -nValue );
		
		return true;
	}
	
	public Vector3 GetLabelGoldPos()
	{
		return lableGold.transform.position;
	}
	
	public Vector3 GetLabelFoodPos()
	{
		return lableFood.transform.position;
	}

	void UpdateBP()
	{
		lableBP.GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_BP);
	}

	void UpdateCP()
	{
		lableCP.GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_CP);
	}
	
	/// <summary>
	/// Draws the label, and the fill ratio against the current cap; for example, 250 of 1000 gives
	/// 0.25.
	/// </summary>
	void UpdateGold()
	{
		lableGold.GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_Gold);
		sliderGold.sliderValue = m_Gold/(float)m_GoldMaxAmount;
	}
	
	void UpdateFood()
	{
		lableFood.GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_Food);
		sliderFood.sliderValue = m_Food/(float)m_FoodMaxAmount;
	}

	
	public void OnFinishGoldTween()
	{
	}
	
	public void OnFinishFoodTween()
	{
	}

	public int GetStamina()
	{
		return m_CurrentStamina;
	}

	public int GetMaxStamina()
	{
		return m_MaxStamina;
	}
	
	public int GetMobilty()
	{
		return m_CurrentMobility;
	}

	public int GetMaxMobilty()
	{
		return m_MaxMobility;
	}

	public void SetMobilty(int _m)
	{
		m_CurrentMobility = _m;
		
		UpdateMobilityUI();
	}

	public void SetMobilty(int _m, int nMax)
	{
		m_CurrentMobility = _m;
		m_MaxMobility = nMax;
		
		UpdateMobilityUI();
	}

	public int GetPlayerExp()
	{
		return m_PlayerExp;
	}

	/// <summary>
	/// The text and ratio use m_PlayerNextExp, which only SetPlayerLevel fills, so the level should
	/// be set first for the ratio to be right.
	/// </summary>
	public void SetPlayerExp(int exp)
	{
		m_PlayerExp = exp;
		lablePlayerExp.GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.CONTANT_300_1043, 
																				m_PlayerExp.ToString(), m_PlayerNextExp.ToString());
		
		sliderExp.sliderValue = m_PlayerExp / (float)m_PlayerNextExp;
	}

	/// <summary>
	/// Once exp passes the threshold, the slider shows only the overflow. For example, next 100 and
	/// exp 130 give 30/100 = 0.3, while the label still shows 130.
	/// </summary>
	public void AddPlayerExp(int exp)
	{
		m_PlayerExp += exp;

		lablePlayerExp.GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.CONTANT_300_1043, 
		                                                                          m_PlayerExp.ToString(), m_PlayerNextExp.ToString());

		if (m_PlayerExp > m_PlayerNextExp)
		{
			float subValue = m_PlayerExp - (float)m_PlayerNextExp;
			sliderExp.sliderValue = subValue / m_PlayerNextExp;
		}
		else
		{
			sliderExp.sliderValue = m_PlayerExp / (float)m_PlayerNextExp;
		}		
	}

	public int GetPlayerLevel()
	{
		return m_PlayerLevel;
	}

	/// <summary>
	/// Also looks up the exp needed for the next level and rewrites the exp label with it; the exp
	/// slider is left unchanged.
	/// </summary>
	public void SetPlayerLevel(int level)
	{
		m_PlayerLevel = level;
		lablePlayerLV.GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.CONTANT_300_1042, m_PlayerLevel.ToString());

		if (m_PlayerTable != null)
		{	
			m_PlayerNextExp = m_PlayerTable.GetNextExp(level);
			lablePlayerExp.GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.CONTANT_300_1043, 
			                                                                          m_PlayerExp.ToString(), m_PlayerNextExp.ToString());
		}
		else
		{
			Debug.Log("CollectionMng.SetPlayerLevel :: ERROR!! m_PlayerTable is Null");
		}
	}	

	/// <summary>
	/// Returns -1 if the player table is missing.
	/// </summary>
	public int GetNextFloorNeedLevel()
	{
		if (m_PlayerTable != null)
		{		
			return m_PlayerTable.GetNextFloorLevel(m_PlayerLevel);
		}
		
		else
		{
			Debug.Log("CollectionMng.SetPlayerLevel :: ERROR!! m_PlayerTable is Null");
		}

		return -1;
	}	

	public void AllProduceText()
	{
		UpdateFoodProductText ();
		UpdateGoldProductText ();
	}

	public void UpdateFoodProductText() 
	{
		Floor floor = Floor.GetFloorByStair (1); //식량
		if (floor != null)
		{
			floor.SetResourceInfoText (GetFoodProduct(),StringMng.GetInstance().Get(StringMng.CONTANT_300_1620));
		}
	}

	public void UpdateGoldProductText() 
	{
		Floor floor = Floor.GetFloorByStair (2);// 골드 
		if (floor != null)
		{
			floor.SetResourceInfoText (GetGoldProduct(),StringMng.GetInstance().Get(StringMng.CONTANT_300_1621));
		}
	}

	/// <summary>
	/// Stair 2 holds the gold floor, the same floor UpdateGoldProductText uses; nothing happens
	/// when that floor is absent.
	/// </summary>
	public void SetGoldButton()
	{
		Floor floor = Floor.GetFloorByStair (2);
		if (floor != null)
		{
			floor.SetButton();		
		}
	}

	public void SetFoodButton()
	{
		Floor floor = Floor.GetFloorByStair (1);
		if (floor != null)
		{
			floor.SetButton();
			
		}
	}

	public void SetUserID()
	{
		labelID.text = GameMng.m_ID;
	}

	public void SetRankPoint()
	{
		labelRank.text = m_RP.ToString ();
	}

	/// <summary>
	/// Values above 3600, or of 0 or less, show the no-shield text and mark the shield as off.
	/// Otherwise the seconds are split into minutes and seconds, for example 125 into 2 min 5 sec,
	/// and any running countdown is replaced by a new one.
	/// </summary>
	public void SetShieldTime(int dTime)
	{
		if (dTime > 3600 || dTime <= 0)
		{
			labelShield.text = StringMng.GetInstance().Get(StringMng.CONTANT_300_1850);
			m_nShieldLeftMin = -1;
		}
		else
		{
			// 테스트 결과 dTime이 초 단위 임
			m_nShieldLeftMin = dTime / 60;
			m_nShieldLeftSec = dTime % 60;
			labelShield.text = StringMng.GetInstance().Get(StringMng.CONTANT_300_1851, m_nShieldLeftMin.ToString(), m_nShieldLeftSec.ToString());
			
			StopCoroutine("DecreaseSec");
			StartCoroutine("DecreaseSec");
		}
	}

	/// <summary>
	/// Each run removes one second at once, borrowing a minute when seconds drop below 0, so the
	/// first tick replaces the text that was just set. While minutes stay at 0 or more, it waits
	/// one second and starts itself again. The chain ends once minutes go below 0; for example,
	/// 0:00 becomes -1:59 and shows the no-shield text. The SetShieldTime methods stop it by name
	/// first, so only one chain runs at a time.
	/// </summary>
	IEnumerator DecreaseSec()
	{
		m_nShieldLeftSec--;
		if (m_nShieldLeftSec < 0)
		{
			m_nShieldLeftMin--;
			m_nShieldLeftSec = 59;
		}

		if (m_nShieldLeftMin < 0)
		{
			labelShield.text = StringMng.GetInstance().Get(StringMng.CONTANT_300_1850);
		}
		else
		{
			labelShield.text = StringMng.GetInstance().Get(StringMng.CONTANT_300_1851, m_nShieldLeftMin.ToString("D2"), m_nShieldLeftSec.ToString("D2"));
			yield return new WaitForSeconds(1.0f);
			StartCoroutine("DecreaseSec");
		}
	}

	/// <summary>
	/// Any countdown is stopped first, so a negative minute value ends the shield display with no
	/// chain left running.
	/// </summary>
	public void SetShieldTime(int min , int sec)
	{
		m_nShieldLeftMin = min;
		m_nShieldLeftSec = sec;
		StopCoroutine("DecreaseSec");
		if (m_nShieldLeftMin < 0)
		{
			labelShield.text = StringMng.GetInstance().Get(StringMng.CONTANT_300_1850);
		}
		else
		{
			labelShield.text = StringMng.GetInstance().Get(StringMng.CONTANT_300_1851, m_nShieldLeftMin.ToString("D2"), m_nShieldLeftSec.ToString("D2"));
			StartCoroutine("DecreaseSec");
		}
	}

	/// <summary>
	/// True while the minute counter is 0 or more, from a valid SetShieldTime until the countdown
	/// runs out.
	/// </summary>
	public bool IsShiled()
	{
		if (m_nShieldLeftMin < 0)
		{
			return false;
		}

	 return true;
	}

	/// <summary>
	/// Setting both stamps to now makes isPopGold and isPopFood true at once.
	/// </summary>
	public void SetFoodGoldTime()
	{
		m_GoldDate = DateTime.Now;
		m_FoodDate = DateTime.Now;
	}

	public void SetProductButton()
	{
		SetGoldButton ();
		SetFoodButton ();
	}

	/// <summary>
	/// Moves the next gold collection 3 minutes ahead and refreshes the gold floor button after the
	/// same 180 seconds, when isPopGold turns true.
	/// </summary>
	public void AddGoldTime()
	{
		m_GoldDate = DateTime.Now;
		m_GoldDate=  m_GoldDate.AddMinutes (3);
		Invoke ("SetGoldButton", 180);
	}

	public void AddFoodTime()
	{
		m_FoodDate = DateTime.Now;
		m_FoodDate=  m_FoodDate.AddMinutes (3);
		Invoke ("SetFoodButton",180);
	}

	public bool isPopGold()
	{
		if ( DateTime.Now >= m_GoldDate )
		{
			return true;
		}

		return false;
	}

	public bool isPopFood()
	{
		if ( DateTime.Now >= m_FoodDate )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Unlike the other floor helpers, this method and the tutorial rewards below do not check the
	/// floor for null.
	/// </summary>
	public void SetTutorialBtn(int nfloor)
	{
		Floor floor = Floor.GetFloorByStair (nfloor);
		floor.SetTutorialBtn ();
	}

	/// <summary>
	/// Grants 5000 gold through AddGold, so the cap and the pop-up rule apply.
	/// </summary>
	public void GetTutorialGold()
	{
		Floor floor = Floor.GetFloorByStair (2);
		floor.GetTutorialResource ();
		AddGold (5000);
	}

	public void GetTutorialFood()
	{
		Floor floor = Floor.GetFloorByStair (1);
		floor.GetTutorialResource ();
		AddFood (5000);
	}
}
