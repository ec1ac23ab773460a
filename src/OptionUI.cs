/*
 * Drives the options window. It loads sound volumes, alarm flags and performance toggles into
 * sliders and checkboxes, and writes each change back to shared static state as the player edits.
 * On close it saves everything and reports the push settings to the server. Awake shows only the
 * Type1 alarm and button groups and hides the account button. InitControl must run before any
 * slider or alarm handler, because it caches the controls those handlers read and then fills the
 * values and labels. The three alarm flags are static, so they keep their values across openings
 * of the window.
 */
using UnityEngine;

public class OptionUI : MonoBehaviour {
	GameObject m_SliderMusic;
	GameObject m_SliderEffect;
	GameObject m_CheckAttack;
	GameObject m_CheckFriend;
	GameObject m_CheckResource;

	/// <summary>
	/// Alarm flags default to on; SetAlram replaces them with saved values, and OnClose saves and
	/// sends them.
	/// </summary>
	public static bool bAlramAttack = true;
	public static bool bAlramFriend = true;
	public static bool bAlramResource = true;

	public GameObject m_LogoutButton;

	void Awake()
	{
		UIMng.AddTweenScale(gameObject, 0.2f);

		// Stays hidden until InitControl binds its button and sets its label.
		transform.FindChild("Button_AccountSet").gameObject.SetActive(false);

		transform.FindChild("PanelAlarm").FindChild("Type1").gameObject.SetActive(true);
		transform.FindChild("PanelAlarm").FindChild("Type2").gameObject.SetActive(false);
		transform.FindChild("Buttons").FindChild("Type1").gameObject.SetActive(true);
		transform.FindChild("Buttons").FindChild("Type2").gameObject.SetActive(false);
	}

	public void Init()
	{
		UIMng.TweenScaleReset(gameObject);
	}

	public void InitControl()
	{
		// These cached objects are the ones SetMusicVolum, SetAlram and the slider and alarm
		// handlers read, so those handlers need InitControl to have run.
		m_SliderMusic		 	= transform.FindChild("PanelSound").FindChild("Panel_Music").FindChild("Slider").gameObject;
		m_SliderEffect			= transform.FindChild("PanelSound").FindChild("Panel_EffectMusic").FindChild("Slider").gameObject;
		m_CheckAttack			= transform.FindChild("PanelAlarm").FindChild("Type1").FindChild("Check_Attack").gameObject;
		m_CheckFriend			= transform.FindChild("PanelAlarm").FindChild("Type1").FindChild("Check_Friend").gameObject;
		m_CheckResource			= transform.FindChild("PanelAlarm").FindChild("Type1").FindChild("Check_Resource").gameObject;

		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Buttons").FindChild("Type1").FindChild("Button_Homepage").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Buttons").FindChild("Type1").FindChild("Button_Question").GetComponent<UIButtonMessage>().target = gameObject;

		UILabel nickNameLabel 	= transform.FindChild("PanelAlarm").FindChild("Type1").FindChild("Label_NickName").GetComponent<UILabel>();
		UILabel idLabel	= transform.FindChild("PanelAlarm").FindChild("Type1").FindChild("Label_Id").GetComponent<UILabel>();
		// Shows the account name and UID held statically on GameMng.
		nickNameLabel.text		= StringMng.GetInstance().SumString("Name : ", GameMng.m_ID);
		idLabel.text		= StringMng.GetInstance().SumString("UID : ", GameMng.m_UID);

		transform.FindChild("Button_AccountSet").gameObject.SetActive(true);
		transform.FindChild("Button_AccountSet").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_AccountSet").FindChild("Label").GetComponent<UILabel>().text
			= StringMng.GetInstance().Get(Language.OPTION_ACCOUNT_SETTING);

		UILabel noticeLabel = transform.FindChild("PanelPerfomance").FindChild("Label_notice").GetComponent<UILabel>();
		noticeLabel.text = StringMng.GetInstance().Get(Language.OPTION_PERFORMANCE_NOTICE);

		// SetOption uses the controls cached above, so it has to come after them.
		SetOption();
		SetStaticLabel();
	}

	/// <summary>
	/// 옵션창 실행 시 한번만 설정해줘도 되는 label들의 string 설정
	/// </summary>
	private void SetStaticLabel()
	{
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.OPTION);
		transform.FindChild("PanelSound").FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.OPTION_SOUND);
		transform.FindChild("PanelAlarm").FindChild("Type1").FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.OPTION_ALARM);
		transform.FindChild("PanelAlarm").FindChild("Type1").FindChild("Check_Attack").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.OPTION_ALARM_ATTACK);
		transform.FindChild("PanelAlarm").FindChild("Type1").FindChild("Check_Friend").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.OPTION_ALARM_FRIEND);
		transform.FindChild("PanelAlarm").FindChild("Type1").FindChild("Check_Resource").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.OPTION_ALARM_RESOURCE);
		transform.FindChild("PanelPerfomance").FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.OPTION_PERFORMANCE);
		transform.FindChild("Buttons").FindChild("Type1").FindChild("Button_Homepage").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.OPTION_BUTTON_HOMEPAGE);
		transform.FindChild("Buttons").FindChild("Type1").FindChild("Button_Question").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.OPTION_BUTTON_QUESTION);
		transform.FindChild("PanelSound").FindChild("Panel_Music").FindChild("Music_Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.OPTION_SOUND_BGM);
		transform.FindChild("PanelSound").FindChild("Panel_EffectMusic").FindChild("Music_Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.OPTION_SOUND_EFFECT);
		transform.FindChild("PanelPerfomance").FindChild("Check_DamageShow").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.OPTION_PERFORMANCE_DAMAGE);
		transform.FindChild("PanelPerfomance").FindChild("Check_Effect").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.OPTION_PERFORMANCE_EFFECT);
		transform.FindChild("PanelPerfomance").FindChild("Check_EXPBar").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.OPTION_PERFORMANCE_EXP_BAR);
	}

	private void SetOption()
	{
		SetMusicVolum();
		SetAlram();
		SetPerfomance();
	}

	private void SetPerfomance()
	{
		transform.FindChild("PanelPerfomance").FindChild("Check_DamageShow").GetComponent<UICheckbox>().isChecked = SystemOption.IsShowDamage;
		transform.FindChild("PanelPerfomance").FindChild("Check_Effect").GetComponent<UICheckbox>().isChecked = SystemOption.IsShowSFX;
		transform.FindChild("PanelPerfomance").FindChild("Check_EXPBar").GetComponent<UICheckbox>().isChecked = SystemOption.IsShowGearExpBar;
	}

	private void SetMusicVolum()
	{
		// GetComponentInChildren finds the UISlider on the cached object or below it.
		m_SliderMusic.GetComponentInChildren<UISlider>().sliderValue = SystemOption.fMusicVolume;
		m_SliderEffect.GetComponentInChildren<UISlider>().sliderValue = SystemOption.fSoundVolume;
	}

	public void OnSliderChangeMusic()
	{
		// The new volume goes straight into SystemOption and SoundMng, so it is heard at once; it
		// is written to storage only when OnClose calls SystemOption.Save.
		SystemOption.fMusicVolume = m_SliderMusic.GetComponentInChildren<UISlider>().sliderValue;
		SoundMng.GetInstance().SetMusicVolume(SystemOption.fMusicVolume);
	}

	public void OnSliderChangeEffect()
	{
		SystemOption.fSoundVolume = m_SliderEffect.GetComponentInChildren<UISlider>().sliderValue;
		SoundMng.GetInstance().SetSoundVolume(SystemOption.fSoundVolume);
	}

	/// <summary>
	/// Each alarm flag is stored under its own PlayerPrefs key as 1 for on or 0 for off.
	/// </summary>
	void SaveAlram()
	{
		// PlayerPrefs : 디바이스에 가상의 xml 파일을 만들고 하나의 변수에 여러개의 값을 
		// 지정하여 boolean 값으로 Flag 처리를 하여 사용하는 방식
		PlayerPrefs.SetInt("TOO_PUSH_ATTACK", bAlramAttack ? 1: 0);
		PlayerPrefs.SetInt("TOO_PUSH_FRIEND", bAlramFriend ? 1: 0);
		PlayerPrefs.SetInt("TOO_PUSH_RESOURCE", bAlramResource ? 1: 0);
	}


	void SetAlram()
	{
		// A missing key leaves the alarm on by default; a saved 0 turns it off, and any other
		// value, such as 1, turns it on.
		if (!PlayerPrefs.HasKey("TOO_PUSH_ATTACK")) {
			// 	PlayerPrefs(key = "TOO_PUSH_ATTACK") 값이 null 인 경우에 초기값 할당
			bAlramAttack = true;
		} else {
			// PlayerPrefs(key = "TOO_PUSH_ATTACK") 값이 null 이 아닌 경우 DB 값 set
			int savedValue = PlayerPrefs.GetInt("TOO_PUSH_ATTACK");
			if (savedValue == 0) {
				bAlramAttack = false;
			} else {
				bAlramAttack = true;
			}
		}
		// Setting the checkbox right after loading keeps the control and the static flag equal.
		m_CheckAttack.GetComponent<UICheckbox>().isChecked = bAlramAttack;

		if(!PlayerPrefs.HasKey("TOO_PUSH_FRIEND"))
		{
			bAlramFriend = true;
		}
		else
		{
			int savedValue = PlayerPrefs.GetInt("TOO_PUSH_FRIEND");
			if(savedValue == 0)
				bAlramFriend = false;
			else
				bAlramFriend = true;
		}
		m_CheckFriend.GetComponent<UICheckbox>().isChecked = bAlramFriend;

		if(!PlayerPrefs.HasKey("TOO_PUSH_RESOURCE"))
		{
			bAlramResource = true;
		}
		else
		{
			int savedValue = PlayerPrefs.GetInt("TOO_PUSH_RESOURCE");
			if(savedValue == 0)
				bAlramResource = false;
			else
				bAlramResource = true;
		}
		m_CheckResource.GetComponent<UICheckbox>().isChecked = bAlramResource;
	}

	void OnAttack()
	{
		// Alarm handlers only copy the checkbox into the static flag; nothing reaches PlayerPrefs
		// until OnClose.
		bAlramAttack = m_CheckAttack.GetComponent<UICheckbox>().isChecked;
	}

	void OnFriendAlram()
	{
		bAlramFriend = m_CheckFriend.GetComponent<UICheckbox>().isChecked;
	}

	void OnResourceAlram()
	{
		bAlramResource = m_CheckResource.GetComponent<UICheckbox>().isChecked;
	}
	
	void OnEffect()
	{
		// Performance handlers look up their checkbox by path each time, since these controls are
		// not cached.
		SystemOption.IsShowSFX = transform.FindChild("PanelPerfomance").FindChild("Check_Effect").GetComponent<UICheckbox>().isChecked;
	}

	void OnGearEXPBar()
	{
		SystemOption.IsShowGearExpBar = transform.FindChild("PanelPerfomance").FindChild("Check_EXPBar").GetComponent<UICheckbox>().isChecked;
		// Only the EXP bar toggle calls SystemOption.Apply at once; the damage and effect toggles
		// just store the value.
		SystemOption.Apply();
	}

	void OnShowDamage()
	{
		SystemOption.IsShowDamage = transform.FindChild("PanelPerfomance").FindChild("Check_DamageShow").GetComponent<UICheckbox>().isChecked;
	}

	public void OnHelp()
	{

		SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1253));
	}

	public void OnHomepage()
	{	// WelvevioCallback에 welvevio app으로 보내는 call이 정의 되어있어 해당 call을 사용한다.
		// Opens the customer centre through the platform callback class.
		WelvevioCallback.CallCustomerCenter();
	}

	public void OnQuestion()
	{
		// Opens the help page in the external browser.
		Application.OpenURL("http://help.example");
	}

	void OnLogout()
	{
	}

	public void OnClose()
	{
		// Alarm flags and system options are saved first, then the window is hidden, then a push
		// state packet is sent with the attack and friend flags and a fixed true as its third
		// value.
		SaveAlram();
		SystemOption.Save();
		UIMng.GetInstance().HideOption();
		
		CS_PUSH_STATE pushState = new CS_PUSH_STATE(bAlramAttack, bAlramFriend, true);
		SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, pushState._ht);
	}

	public void OnSoundRelease()
	{
		SoundMng.GetInstance().StopSound("hero_skill");
	}

	/// <summary>
	/// Pressing loops the "hero_skill" sound until OnSoundRelease stops it.
	/// </summary>
	public void OnSoundPress()
	{
		SoundMng.GetInstance().PlaySoundLoop("hero_skill");
	}

	private void OnAccountSet()
	{
		// Guests first get a yes/no box whose callback is named "GoAccountSet"; other accounts go
		// straight to account settings.
		if (WelvevioCallback.IsGuest)
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "GoAccountSet", string.Empty, StringMng.GetInstance().Get(Language.OPTION_WELVEVIO_ACCOUNT_SETTING));
		}
		else
		{
			GoAccountSet();
		}
	}

	private void GoAccountSet()
	{
		WelvevioCallback.SetWelvevioAccountSetting();
	}
}
