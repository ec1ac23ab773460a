/*
 * Runs a splash sequence from Update, driven by LogoStep. Step 0 fades spritePLogo along
 * m_FadeCurvePLogo with a bell sound, step 1 fades the four logo sprites together along
 * m_FadeCurve with a second sound, and step 2 shows the warning widgets and calls EndLogo, which
 * activates m_TargetObj. bFirstInit records whether the current step has taken its start time. The
 * two click handlers skip a step once its fade has reached 0.8 alpha. Sounds play through
 * SoundMng, whose root object Start creates if the scene has none.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Logo : MonoBehaviour
{

	private AudioSource audioSource1 = new AudioSource();
	private AudioSource audioSource2 = new AudioSource();
	private AudioSource audioMusic = new AudioSource();

	public AnimationCurve m_FadeCurvePLogo;
	public AnimationCurve m_FadeCurve;
	public AnimationCurve m_FadeCurveWarning;
	public GameObject m_TargetObj;

	private float m_startTime;
	private bool bFirstInit;
	private int LogoStep;

	public UISprite spritePLogo;
	public UISprite spriteLogo1;
	public UISprite spriteLogo2;
	public UISprite spriteLogo3;
	public UISprite spriteLogo4;

	public UILabel warningText;
	public UISprite warningLogo;
	public UISprite warningNotice;

	/// <summary>
	/// Static, so its value outlives this component; Awake sets it to true.
	/// </summary>
	public static bool bLoginProcess = false;

	/// <summary>
	/// Set once the matching fade passes 0.8 alpha and cleared when the skip is used, so each skip
	/// runs at most once.
	/// </summary>
	private bool m_bLogo1Skip;
	private bool m_bLogo2Skip;
	private bool m_bLogo3Skip;
	/// <summary>
	/// Holds the last string passed to OnCustomURL and, being static, outlives this object.
	/// </summary>
	public static string m_pushCustomURL = string.Empty;
	
	UILabel m_NoticeLabel;
	bool bCallEnd = false;

	private static Logo instance;

	public static Logo GetInstance()
	{
		if(!instance)
		{
			instance = FindObjectOfType(typeof(Logo)) as Logo;
			if (!instance) 
			{
				Debug.LogError ("There needs to be one active Logo script on a GameObject in your scene.");
			}
		}
		return instance;
	}

	public void OnCustomURL(string arg)
	{
		m_pushCustomURL = arg;
	}

    void OnComplete()
    {
   	}

	void OnDestroy ()
	{
		audioSource1 = null;
		audioSource2 = null;	
	}

	/// <summary>
	/// Loads the title clip from Resources into a new non-looping AudioSource on this object
	/// without playing it.
	/// </summary>
	private void LoadMusic()
	{	
		UnityEngine.Object obj = (AudioClip)Resources.Load("Music/" + "title", typeof(AudioClip));
		audioMusic = gameObject.AddComponent("AudioSource") as AudioSource;
		audioMusic.volume = 1;
		audioMusic.Stop();
		audioMusic.clip = (AudioClip)obj;
		audioMusic.loop = false;
		audioMusic.playOnAwake = false;
	}
	
	/// <summary>
	/// Same set-up for the two sound clips; the second plays at 0.6 volume.
	/// </summary>
	void LoadSound()
	{
		
		UnityEngine.Object obj = (AudioClip)Resources.Load("Sounds/" + "bell_high1ent_01", typeof(AudioClip));
		audioSource1 = gameObject.AddComponent("AudioSource") as AudioSource;
		audioSource1.volume = 1f;
		audioSource1.Stop();
		audioSource1.clip = (AudioClip)obj;
		audioSource1.loop = false;
		audioSource1.playOnAwake = false;
		
		obj = (AudioClip)Resources.Load("Sounds/" + "logo", typeof(AudioClip));
		audioSource2 = gameObject.AddComponent("AudioSource") as AudioSource;
		audioSource2.volume = 0.6f;
		audioSource2.Stop();
		audioSource2.clip = (AudioClip)obj;
		audioSource2.loop = false;
		audioSource2.playOnAwake = false;
	}

	/// <summary>
	/// Loads the wav through a file URL under the data path and attaches it to a new AudioSource
	/// once the request returns.
	/// </summary>
	IEnumerator LoadSound2()
	{
		string songPath = "file://" + Application.dataPath +  "/Resources/Sounds/bell_high1ent_01.wav";
		
		WWW www = new WWW(songPath);
		yield return www;
		if (www.isDone)
		{
			audioSource1 = gameObject.AddComponent("AudioSource") as AudioSource;
			audioSource1.volume = 0.8f;
			audioSource1.Stop();
			audioSource1.clip = www.audioClip;
			audioSource1.loop = false;
			audioSource1.playOnAwake = false;
		}
	}
	
	IEnumerator LoadSound3()
	{
		string songPath = "file://" + Application.dataPath +  "/Resources/Sounds/logo.wav";
		
		WWW www = new WWW(songPath);
		yield return www;
		
		if (www.isDone)
		{
			audioSource2 = gameObject.AddComponent("AudioSource") as AudioSource;
			audioSource2.volume = 0.6f;
			audioSource2.Stop();
			audioSource2.clip = www.audioClip;
			audioSource2.loop = false;
			audioSource2.playOnAwake = false;
		}
	}	
		
	/// <summary>
	/// Every widget starts transparent, and only the first-step sprite is active, so it alone can
	/// be faded in.
	/// </summary>
	void Awake ()
	{
		Application.targetFrameRate = 60;
		LogoStep = 0;
		
		spritePLogo.alpha = 0f;
		spritePLogo.gameObject.SetActive(true);
		
		spriteLogo1.alpha = 0f;
		spriteLogo2.alpha = 0f;
		spriteLogo3.alpha = 0f;
		spriteLogo4.alpha = 0f;
		spriteLogo1.gameObject.SetActive(false);
		spriteLogo2.gameObject.SetActive(false);
		spriteLogo3.gameObject.SetActive(false);
		spriteLogo4.gameObject.SetActive(false);

		warningText.alpha = 0f;
		warningText.gameObject.SetActive(false);
		
		warningLogo.alpha = 0f;
		warningLogo.gameObject.SetActive(false);
		
		warningNotice.alpha = 0f;
		warningNotice.gameObject.SetActive(false);
			
		m_NoticeLabel = transform.FindChild("GameObject").FindChild("Label").GetComponent<UILabel>();
		
		bLoginProcess = true;

    }

	// Use this for initialization
	void Start ()
	{ 
		bCallEnd = false;

        // Restores normal time scale so the curve timing, read from Time.time, runs in real
        // seconds.
        Time.timeScale = 1.0f;

		m_NoticeLabel.text = StringMng.GetInstance().Get(1629);

		//load SoundMng (note : allways have this object in each world[scene])
		UnityEngine.GameObject soundmng = UnityEngine.GameObject.Find("RootSoundMng");
		// SoundMng needs a root object; one is created only if none exists.
		if(null == soundmng)
		{
			GameObject go = new GameObject(){name = "RootSoundMng"};
			go.AddComponent("SoundMng");			
		}
	}
	
	void EndLogo()
	{
		bCallEnd = true;
		m_TargetObj.SetActive(true);
	}
	
	/// <summary>
	/// Skips step 0 with the same switch that Update makes at the end of step 0, but also stops the
	/// bell first.
	/// </summary>
	void OnClickMelterix ()
	{
		if(m_bLogo1Skip)
		{
			bFirstInit = false;
			LogoStep = 1;

			spritePLogo.gameObject.SetActive(false);
			
			spriteLogo1.gameObject.SetActive(true);
			spriteLogo2.gameObject.SetActive(true);
			spriteLogo3.gameObject.SetActive(true);
			spriteLogo4.gameObject.SetActive(true);
			
			SoundMng.GetInstance().StopSound("bell_high1ent_01");
			SoundMng.GetInstance().PlaySound("logo", 0.6f);
			
			m_bLogo1Skip = false;

		}
	}
	
	/// <summary>
	/// Skips step 1 straight to the end: it shows the warnings, stops the logo sound, stamps
	/// Util.g_date2 and calls EndLogo without waiting for step 2 in Update.
	/// </summary>
	void OnClickEvbevo ()
	{
		if(m_bLogo2Skip)
		{
			bFirstInit = false;
			LogoStep = 2;

			spriteLogo1.gameObject.SetActive(false);
			spriteLogo2.gameObject.SetActive(false);
			spriteLogo3.gameObject.SetActive(false);
			spriteLogo4.gameObject.SetActive(false);
			
			warningText.gameObject.SetActive(true);
			warningLogo.gameObject.SetActive(true);
			warningNotice.gameObject.SetActive(true);
			
			SoundMng.GetInstance().StopSound("logo");
            
            m_bLogo2Skip = false;

			Util.g_date2 = System.DateTime.Now;
			EndLogo();
		}
	}	
	
	// Update is called once per frame
	void Update ()
	{
		if(LogoStep == 0)
		{
			// On a step's first frame the start time is taken and, in step 0 only, the bell is
			// played.
			if(!bFirstInit)
			{
				SoundMng.GetInstance().PlaySound("bell_high1ent_01", 1f);
				m_startTime = Time.time;
				bFirstInit = true;					
			}
			
			float startTime = Time.time - m_startTime;
			// AnimationCurve.length is the number of keys, not a duration, so with 3 keys step 0
			// ends once 3 * 0.8 = 2.4 seconds have passed.
			if(m_FadeCurvePLogo.length * 0.8f < startTime)
			{
				bFirstInit = false;
				LogoStep = 1;

				spritePLogo.gameObject.SetActive(false);
				
				spriteLogo1.gameObject.SetActive(true);
				spriteLogo2.gameObject.SetActive(true);
				spriteLogo3.gameObject.SetActive(true);
				spriteLogo4.gameObject.SetActive(true);
				
				SoundMng.GetInstance().PlaySound("logo", 0.6f);
				

			}
			else
			{
				float strength = m_FadeCurvePLogo.Evaluate(startTime);
                
				spritePLogo.alpha = (float)strength;
				if(spritePLogo.alpha >= 0.8f)
				{
					m_bLogo1Skip = true;
				}
			}
		}
		else if(LogoStep == 1)
		{
			if(!bFirstInit)
			{
				m_startTime = Time.time;
				bFirstInit = true;
			}
			
			float startTime = Time.time - m_startTime;
			// Same rule with a 1.2 factor: a 5-key curve ends step 1 after 5 * 1.2 = 6 seconds.
			if(m_FadeCurve.length * 1.2f < startTime)
			{	
				bFirstInit = false;
				LogoStep = 2;

				spriteLogo1.gameObject.SetActive(false);
				spriteLogo2.gameObject.SetActive(false);
				spriteLogo3.gameObject.SetActive(false);
				spriteLogo4.gameObject.SetActive(false);
				
				warningText.gameObject.SetActive(true);
				warningLogo.gameObject.SetActive(true);
				warningNotice.gameObject.SetActive(true);
			}
			else
			{
				float strength = m_FadeCurve.Evaluate(startTime);
				spriteLogo1.alpha = (float)strength;
				spriteLogo2.alpha = (float)strength;
				spriteLogo3.alpha = (float)strength;
				spriteLogo4.alpha = (float)strength;

				// All four sprites share one alpha, so the first sprite's alpha stands for the
				// group.
				if(spriteLogo1.alpha >= 0.8f)
				{
					m_bLogo2Skip = true;
				}

			}
		}
		else if(LogoStep == 2)
		{
				// LogoStep stays 2 from here on, so EndLogo also runs on each later frame.
				EndLogo();
		}
	}
}
