/*
 * Runs the mode choice panel for venture, endless venture, attack and revenge. Start caches the
 * buttons, points their messages at this object, sets their labels and shows the "new" badges from
 * PlayerPrefs. OnVenture first asks the server for unloaded chapter data, endless venture checks
 * its cost and asks for confirmation, and attack and revenge pass the same gates before opening
 * their support screen.
 */
using UnityEngine;

public class VentureSelect : MonoBehaviour 
{
	/// <summary>
	/// Players below level 7 are turned away from attack and revenge.
	/// </summary>
	const int ATTACK_ENABLE_LEVEL = 7;

	Transform m_Venture;
	Transform m_Revenge;
	Transform m_Attack;
	Transform m_Close;
	Transform m_EndlessVenture;
	Transform m_LBTitle;
	
	void Awake()
	{
		UIMng.AddTweenScaleCallback(gameObject, 0.2f, gameObject, "OnShowDone");
	}

	void OnShowDone()
	{
	}	
	
	void Start()					///<시작시
	{
		OnShowDone();
		// Child names must match the panel hierarchy; a missing child returns null and the next
		// lines throw.
		m_Venture = transform.FindChild("Button-Venture");
		m_Revenge = transform.FindChild("Button-Revange");
		m_Attack = transform.FindChild("Button-Attack");
		m_Close = transform.FindChild("Button-Close");
		m_EndlessVenture = transform.FindChild("Button-EndlessVenture");

		m_Venture.GetComponentInChildren<UIButtonMessage>().target = gameObject;
		m_Revenge.GetComponentInChildren<UIButtonMessage>().target = gameObject;
		m_Attack.GetComponentInChildren<UIButtonMessage>().target = gameObject;
		m_Close.GetComponentInChildren<UIButtonMessage>().target = gameObject;
		// Unlike the other four, the endless button needs UIButtonMessage on the button object
		// itself.
		m_EndlessVenture.GetComponent<UIButtonMessage>().target = gameObject;

		InitLabel();
		UIMng.TweenScaleReset(gameObject);

		SetVentureNewImage();
	}

	/// <summary>
	/// For each of the three badge keys: a missing key is written as 0 and its badge hidden, 0
	/// hides the badge, and any other value shows it. In this class only the attack and revenge
	/// keys are cleared.
	/// </summary>
	void SetVentureNewImage()
	{
		if (PlayerPrefs.HasKey("TOO_NEW_VENTURE"))
		{
			int ImgNew = PlayerPrefs.GetInt("TOO_NEW_VENTURE");
			if (ImgNew == 0)
				transform.FindChild("NewImage").gameObject.SetActive(false);
			else
				transform.FindChild("NewImage").gameObject.SetActive(true);
		}
		else
		{
			PlayerPrefs.SetInt("TOO_NEW_VENTURE", 0);
			transform.FindChild("NewImage").gameObject.SetActive(false);
		}

		if (PlayerPrefs.HasKey("TOO_NEW_ATK"))
		{
			int ImgNew = PlayerPrefs.GetInt("TOO_NEW_ATK");
			if (ImgNew == 0)
				transform.FindChild("NewImage_Atk").gameObject.SetActive(false);
			else
				transform.FindChild("NewImage_Atk").gameObject.SetActive(true);
		}
		else
		{
			PlayerPrefs.SetInt("TOO_NEW_ATK", 0);				
			transform.FindChild("NewImage_Atk").gameObject.SetActive(false);
		}

		if (PlayerPrefs.HasKey("TOO_NEW_REV"))
		{
			int ImgNew = PlayerPrefs.GetInt("TOO_NEW_REV");
			if (ImgNew == 0)
				transform.FindChild("NewImage_Rev").gameObject.SetActive(false);
			else
				transform.FindChild("NewImage_Rev").gameObject.SetActive(true);
		}
		else
		{
			PlayerPrefs.SetInt("TOO_NEW_REV", 0);
			transform.FindChild("NewImage_Rev").gameObject.SetActive(false);
		}
		
	}
	
	void InitLabel()
	{
		m_LBTitle = transform.FindChild("Label-Title");
		m_LBTitle.GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1050);
		m_Venture.GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1014);
		m_Revenge.GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1055);
		m_Attack.GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1054);
		m_EndlessVenture.GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1654);
	}
	
	public void HidePanel()
	{
		UIMng.GetInstance().HideVentureSelect();
	}
	
	// 모험
	public void OnVenture()
	{
		// Loads data when the current or previous chapter is not marked loaded. Example: chapter 3
		// with chapter 2 unloaded gives start 2, requesting IDs from VentureEndID[1]+1 to
		// VentureEndID[3]; chapter 1 keeps start 1. This branch neither hides nor shows any panel.
		if(!GameMng.m_venLoadflag[GameMng.m_curChapter] || !GameMng.m_venLoadflag[GameMng.m_curChapter - 1])
		{
			int cur = GameMng.m_curChapter;
			int start = cur;
			if(cur != 1 && !GameMng.m_venLoadflag[cur - 1])
			{
				start = cur - 1;
			}
			CS_SUCC_VENTURELIST packet = new CS_SUCC_VENTURELIST(VentureLoader.VentureEndID[start - 1] + 1,VentureLoader.VentureEndID[cur],cur,start);
			ConnectMng.GetInstance().SendPacket(packet, new string[]{"SC_SUCC_VENTURELIST"});
		}
		else
		{
			UIMng.GetInstance().HideVentureSelect();
			UIMng.GetInstance().ShowVenture();	
		}
		
	}

	/// <summary>
	/// Skips the load check in OnVenture and opens the venture screen directly.
	/// </summary>
	public void OnTutorialVenture()
	{
		UIMng.GetInstance().HideVentureSelect();
		UIMng.GetInstance().ShowVenture();
	}

	public void OnEndlessVenture()
	{
		Util.GetInstance().Optimization();

		int cost = EndlessVenture.GetInstance().GetCost(1);		//1등급 비용 출력

		// Only a cost greater than mobility blocks entry, e.g. cost 10 with mobility 10 goes on to
		// the confirm box.
		if (cost > CollectionMng.GetInstance().GetMobilty())
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1659, new string[]{cost.ToString()}));	//무한의 탑업장 오픈 조건
			return;
		}

		// The yes button calls StartEndlessVenture by name.
		SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "StartEndlessVenture", string.Empty, StringMng.GetInstance().Get(1660, new string[]{cost.ToString(), }));
	}

	public void StartEndlessVenture()		//메시지박스에서 예 클릭
	{
		// Asks to start at grade 1, the same grade whose cost was checked and shown.
		CS_INFINITE_START packet = new CS_INFINITE_START(1);
		ConnectMng.GetInstance().SendPacket(packet, new string[]{"SC_INFINITE_START"});
	}

	// 공격
	public void OnAttack()
	{	
		// The four gates run in this order, peace mode, level, stamina, empty attack slot, and the
		// first that fails shows its message and stops.
		if(CollectionMng.GetInstance().IsPeaceMode())
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1385));
			return;
		}
		
		if(CollectionMng.GetInstance().GetPlayerLevel() < ATTACK_ENABLE_LEVEL)
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1060));
			return;
		}
		
		if(CollectionMng.GetInstance().GetStamina() < HeroMng.GetInstance().GetAttackStamia())
		{
			UIMng.GetInstance().LowStaminaMessage();
			return;	
		}

		if(HeroMng.GetInstance().IsAttackSlotEmpty())
		{
			// An empty attack slot offers a yes/no box whose yes calls GoHeroAttackBatch.
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "GoHeroAttackBatch", string.Empty, StringMng.GetInstance().Get(1072));
			return;
		}
		
		UIMng.GetInstance().ShowAttackSupport(AttackSupportUI.Type.ATTACK);
		UIMng.GetInstance().HideVentureSelect();

		// The attack badge's stored flag is cleared only after every gate has passed.
		PlayerPrefs.SetInt("TOO_NEW_ATK", 0);
	}

	// 설욕
	public void OnRevange()
	{
		if(CollectionMng.GetInstance().IsPeaceMode())
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1385));
			return;
		}
		
		if(CollectionMng.GetInstance().GetPlayerLevel() < ATTACK_ENABLE_LEVEL)
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1603)); // 7레벨
			return;
		}
		
		if(CollectionMng.GetInstance().GetStamina() < HeroMng.GetInstance().GetAttackStamia())
		{
			UIMng.GetInstance().LowStaminaMessage();
			return;	
		}
		
		if(HeroMng.GetInstance().IsAttackSlotEmpty())
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "GoHeroAttackBatch", string.Empty, StringMng.GetInstance().Get(1072));
			return;
		}
		
		// Same gates as OnAttack, but with its own level message and the REVENGE support type.
		UIMng.GetInstance().ShowAttackSupport(AttackSupportUI.Type.REVENGE);
		UIMng.GetInstance().HideVentureSelect();

		PlayerPrefs.SetInt("TOO_NEW_REV", 0);
	}

	public void GoHeroAttackBatch()
	{
		// Opens the hero attack setup with CALLTYPE.NONE and closes this panel.
		UIMng.GetInstance().ShowHeroAttackBatch(HeroMng.CALLTYPE.NONE);
		UIMng.GetInstance().HideVentureSelect();
	}
} // end public class VentureSelect : MonoBehaviour
