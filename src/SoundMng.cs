/*
 * Keeps one AudioSource per clip, each added to this GameObject, in two tables keyed by name: one
 * for music and one for sound effects. Awake fills them from the Music and Sounds Resources
 * folders. On the Windows player it fills them instead through coroutines that read a fixed list
 * of files from the data folder. Music plays one track at a time. PlayMusic starts a track
 * directly when none is current; otherwise it queues the track and sets a fade flag. Update lowers
 * the current volume each frame and switches tracks once the volume reaches zero. Each effect
 * plays on its own source, so replaying an effect restarts it rather than overlapping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundMng : MonoBehaviour
{
	private static SoundMng instance = null;
	
	// 인스턴스를 구하기 위한 프로퍼티
	public static SoundMng GetInstance()
	{
		// Found on first call and cached. If the scene has none, an error is logged and null is
		// returned.
		if (!instance)
		{
			instance = FindObjectOfType(typeof (SoundMng)) as SoundMng;
			
			if (!instance) 
			{
				Debug.LogError ("There needs to be one active ObjectMng script on a GameObject in your scene.");		
			}
		}
		
		return instance;
	}
	
	/// <summary>
	/// Effect sources, keyed by clip name, or by file name without its extension on the Windows
	/// player.
	/// </summary>
	private Dictionary<string, AudioSource> m_AudioSources;
	/// <summary>
	/// Music sources, with the same keys as the effect table, drawn from the Music folder.
	/// </summary>
	private Dictionary<string, AudioSource> m_AudioMusicSources;
	/// <summary>
	/// The track now playing. Update fades it out while bFadeMusic is set.
	/// </summary>
	private AudioSource m_currentMusicAudioSource;
	/// <summary>
	/// The track PlayMusic queued, which starts once the current one has faded to zero.
	/// </summary>
	private AudioSource m_nextMusicAudioSource;
	/// <summary>
	/// Set by PlayMusic and StopMusic. Update clears it when the fade finishes or when there is no
	/// current track.
	/// </summary>
	private bool bFadeMusic = false;
	/// <summary>
	/// The last of "basic" or "title" chosen, used to alternate between the two.
	/// </summary>
	private string m_OldBackgroundMusicName;
	
	/// <summary>
	/// Fetches each listed file in turn with WWW from the data folder's Resources/Music and waits
	/// for each one before starting the next.
	/// </summary>
	IEnumerator LoadMusic2()
	{
		m_AudioMusicSources = new Dictionary<string, AudioSource>();
		List<string> strMusic = new List<string>();
		strMusic.Add("basic.ogg");
		strMusic.Add("mission_complete.ogg");
		strMusic.Add("mission_fail.ogg");
		strMusic.Add("pve1.ogg");
		strMusic.Add("pve2.ogg");
		strMusic.Add("pvp.ogg");
		strMusic.Add("title.ogg");
		
		for(int i = 0; i < strMusic.Count; i++) {
			string songPath = "file://" +  Application.dataPath + "/Resources/Music/" + strMusic[i];
			WWW www = new WWW(songPath);
			yield return www;
			if(www.isDone) {
				AudioSource audioSource = new AudioSource();
				audioSource = gameObject.AddComponent("AudioSource") as AudioSource;
				audioSource.volume = SystemOption.fMusicVolume;		
				audioSource.Stop();
				audioSource.clip = www.GetAudioClip(false);
				audioSource.loop = false;
				audioSource.playOnAwake = false;
				
				// The last four characters are cut to form the key, so "pve1.ogg" becomes "pve1".
				int nLength = strMusic[i].Length;
				string strName = strMusic[i].Remove(nLength - 4, 4);
				
				m_AudioMusicSources.Add(strName, audioSource);
			}
		}
		
		// Background tracks loop, while the mission result tracks play once. These five keys must
		// exist once loading ends, or the indexer throws.
		m_AudioMusicSources["basic"].loop = true;
		m_AudioMusicSources["pve1"].loop = true;
		m_AudioMusicSources["pve2"].loop = true;
		m_AudioMusicSources["pvp"].loop = true;
		m_AudioMusicSources["title"].loop = true;
	}
	
	/// <summary>
	/// Same pattern as LoadMusic2, for effects. The table is created before the first yield, so a
	/// PlaySound call made while loading finds no entry and does nothing.
	/// </summary>
	IEnumerator LoadSound2()
	{
		m_AudioSources = new Dictionary<string, AudioSource>();	
		List<string> strMusic = new List<string>();
		strMusic.Add("button_ok.wav");
		strMusic.Add("cannon_shoot.wav");
		strMusic.Add("cythe_hit.wav");
		strMusic.Add("eob_attack.wav");
		strMusic.Add("explosion.wav");
		strMusic.Add("gear_levelup.wav");
		strMusic.Add("gear_repair.wav");
		strMusic.Add("hero_getnmove.wav");
		strMusic.Add("hero_skill.wav");
		strMusic.Add("hero_summon.wav");
		strMusic.Add("menu_close1.wav");
		strMusic.Add("menu_popup.wav");
		strMusic.Add("mission_fail.wav");
		strMusic.Add("mission_start.wav");
		strMusic.Add("mission_success.wav");
		strMusic.Add("monster_hit.wav");
		strMusic.Add("purchase.wav");
		strMusic.Add("set_ok.wav");
		strMusic.Add("floor_done.wav");
		strMusic.Add("sys_message.wav");
		strMusic.Add("wanderer_hit.wav");
		strMusic.Add("xbow_shoot.wav");
		strMusic.Add("sealstone_attack.wav");
		strMusic.Add("jellytrap_attack.wav");
		strMusic.Add("basetree_destroy.wav");
		strMusic.Add("gold_get.wav");
		strMusic.Add("player_levelup.wav");
		strMusic.Add("logo.wav");
		
		for(int i = 0; i < strMusic.Count; i++) {
			string songPath = "file://" +  Application.dataPath + "/Resources/Sounds/" + strMusic[i];
			WWW www = new WWW(songPath);
			yield return www;
			if(www.isDone) {
				AudioSource audioSource = new AudioSource();
				audioSource = gameObject.AddComponent("AudioSource") as AudioSource;
				audioSource.volume = SystemOption.fSoundVolume;		
				audioSource.Stop();
				audioSource.clip = www.audioClip;
				audioSource.loop = false;
				audioSource.playOnAwake = false;
				
				int nLength = strMusic[i].Length;
				string strName = strMusic[i].Remove(nLength - 4, 4);
				
				m_AudioSources.Add(strName, audioSource);
			}
		}
	}
	
	/// <summary>
	/// Keys come from the clip names in Resources/Music, and two clips with the same name would
	/// make Add throw.
	/// </summary>
	private void LoadMusic()
	{
		m_AudioMusicSources = new Dictionary<string, AudioSource>();
		
		Object[] clips = Resources.LoadAll("Music", typeof(AudioClip));
		for(int i = 0; i < clips.Length; i++)
		{
			AudioSource audioSource = new AudioSource();
			audioSource = gameObject.AddComponent("AudioSource") as AudioSource;
			audioSource.volume = SystemOption.fMusicVolume;		
			audioSource.Stop();
			audioSource.clip = (AudioClip)clips[i];
			audioSource.loop = false;
			audioSource.playOnAwake = false;
			
			m_AudioMusicSources.Add(audioSource.clip.name, audioSource);
		}
		
		m_AudioMusicSources["basic"].loop = true;
		m_AudioMusicSources["pve1"].loop = true;
		m_AudioMusicSources["pve2"].loop = true;
		m_AudioMusicSources["pvp"].loop = true;
		m_AudioMusicSources["title"].loop = true;
	}
	
	private void LoadSound() 
	{
		m_AudioSources = new Dictionary<string, AudioSource>();	
		
		Object[] clips = Resources.LoadAll("Sounds", typeof(AudioClip));
		for(int i = 0; i < clips.Length; i++)
		{
			AudioSource audioSource = new AudioSource();
			audioSource = gameObject.AddComponent("AudioSource") as AudioSource;
			audioSource.volume = SystemOption.fSoundVolume;
			audioSource.Stop();	
			audioSource.clip = (AudioClip)clips[i];
			audioSource.loop = false;
			audioSource.playOnAwake = false;
			
			m_AudioSources.Add(audioSource.clip.name, audioSource);
		}
	}
	
	/// <summary>
	/// The editors, Android and iPhone load everything at once from Resources. The Windows player
	/// loads over several frames through coroutines. Other platforms load nothing here.
	/// </summary>
	void Awake() 
	{  
		if (Application.platform == RuntimePlatform.WindowsEditor 
		||	Application.platform == RuntimePlatform.Android
		||	Application.platform == RuntimePlatform.IPhonePlayer
			||   Application.platform == RuntimePlatform.OSXEditor)
			{
			LoadMusic ();
			LoadSound ();
		}
		else if(Application.platform == RuntimePlatform.WindowsPlayer) // windowsPlayer
			{
			StartCoroutine (LoadMusic2 ());
			StartCoroutine (LoadSound2 ());	
		}
		
	}
	
	/// <summary>
	/// "pve" picks pve1 or pve2 at random, since RandomRange(0, 2) yields 0 or 1. "basic"
	/// alternates with title: after basic, a request for basic plays title, and after title it
	/// plays basic. On the first call there is no previous name, so basic stays basic.
	/// </summary>
	public void PlayMusic(string strName)
	{
		string strNextName = strName;
		// PVE 로딩이면 2가지중 하나
		// 배경음인 basic이면 2가지중 하나
		if (strNextName.CompareTo("pve") == 0) {
			int nRnd = MersenTwister.RandomRange(0, 2);	
			if (nRnd == 0) {
				strNextName = "pve1";
			}
			else {
				strNextName = "pve2";
			}
		}
		else if (strNextName.CompareTo("basic") == 0) {
			if (m_OldBackgroundMusicName == "basic") {
				strNextName = "title";
			}
			else if (m_OldBackgroundMusicName == "title") {
				strNextName = "basic";
			}
		}
		
		// Only basic and title are remembered, so a pve track played in between does not break the
		// alternation.
		if (strNextName.CompareTo("basic") == 0 || strNextName.CompareTo("title") == 0) {
			m_OldBackgroundMusicName = strNextName;
		}
		
		AudioSource audioSource;
		if(m_AudioMusicSources.TryGetValue(strNextName, out audioSource))
		{
			// The bool cast uses Unity's null test. With a track current, the new track waits and
			// Update hands over after the fade.
			if((bool)m_currentMusicAudioSource) {
				m_nextMusicAudioSource = audioSource;
				m_nextMusicAudioSource.volume = SystemOption.fMusicVolume;	
				bFadeMusic = true;
			}
			else {
				m_currentMusicAudioSource = audioSource;
				m_currentMusicAudioSource.volume = SystemOption.fMusicVolume;	
				m_currentMusicAudioSource.Play();
			}
		}
	}
	
	/// <summary>
	/// Fades the current track out. If a track is still queued, it starts once the fade ends.
	/// </summary>
	public void StopMusic() 
	{
		bFadeMusic = true;
	}
	
	/// <summary>
	/// Fades only when the name is a known track. The fade always applies to the current track,
	/// whatever its name.
	/// </summary>
	public void StopMusic(string strName)
	{
		AudioSource audioSource;
		if(m_AudioMusicSources.TryGetValue(strName, out audioSource)) {
			bFadeMusic = true;
		}
	}
	
	public void PlaySound(string strName)
	{
		AudioSource audioSource;
		if(m_AudioSources.TryGetValue(strName, out audioSource))
		{
			audioSource.volume = SystemOption.fSoundVolume;			
			audioSource.loop = false;
			audioSource.Play();
		}
	}
	
	public void PlaySound(string strName, float fVolume)
	{
		AudioSource audioSource;
		if(m_AudioSources.TryGetValue(strName, out audioSource))
		{
			audioSource.volume = fVolume;			
			audioSource.loop = false;
			audioSource.Play();
		}
	}
	
	public void PlaySoundLoop(string strName)
	{
		AudioSource audioSource;
		if(m_AudioSources.TryGetValue(strName, out audioSource))
		{
			audioSource.volume = SystemOption.fSoundVolume;
			audioSource.loop = true;
			audioSource.Play();
		}
	}
	
	public void StopSound(string strName)
	{
		AudioSource audioSource;
		if(m_AudioSources.TryGetValue(strName, out audioSource))
		{
			audioSource.loop = false;
			audioSource.Stop();
		}
	}
	
	/// <summary>
	/// Unlike the PlaySound overload that takes a point, this skips the viewport check. It moves
	/// the source to the scroll camera's position before playing.
	/// </summary>
	public void AllwaysPlaySound(string strName, Vector3 point)
	{
		AudioSource audioSource;
		if(m_AudioSources.TryGetValue(strName, out audioSource))
		{
			audioSource.volume = SystemOption.fSoundVolume;		
			audioSource.transform.position = SceneMng.m_ScrollCamera.transform.position;
			audioSource.Play();
		}
	}
	
	/// <summary>
	/// Returns without playing when Util's IsInCameraViewPort check fails for point on Axis.Y.
	/// Otherwise the source is placed at the scroll camera and played.
	/// </summary>
	public void PlaySound(string strName, Vector3 point)
	{
		Axis axis = Axis.Y;
		if (Util.GetInstance().IsInCameraViewPort(point, axis) == false) {
			return;	
		}
		
		AudioSource audioSource;
		if(m_AudioSources.TryGetValue(strName, out audioSource))
		{
			audioSource.volume = SystemOption.fSoundVolume;		
			audioSource.transform.position = SceneMng.m_ScrollCamera.transform.position;
			audioSource.Play();
		}
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		// A fade with no current track has nothing to lower, so the flag is dropped.
		if (bFadeMusic && !(bool)m_currentMusicAudioSource) {
			bFadeMusic = false;
		}
		if (bFadeMusic) {
			// Volume falls by 1.5 per second, so a fade from 1.0 takes about 0.67 s, or about
			// 0.025 per frame at 60 fps.
			m_currentMusicAudioSource.volume -= Time.deltaTime * 1.5f;
			if (m_currentMusicAudioSource.volume <= 0.0f) {
				bFadeMusic = false;
				m_currentMusicAudioSource.Stop();
				// The queued track becomes current at the option volume. With none queued, the
				// stopped source stays current at zero volume, so a later PlayMusic still queues
				// and switches on the very next frame.
				if ((bool)m_nextMusicAudioSource) {
					m_nextMusicAudioSource.volume = SystemOption.fMusicVolume;
					m_nextMusicAudioSource.Play();	
					m_currentMusicAudioSource = m_nextMusicAudioSource;
					m_nextMusicAudioSource = null;
				}
			}
		}
	}	
	
	void OnDestroy()
	{
	}
	
	/// <summary>
	/// Stops every source and forgets the current and queued tracks, so the next PlayMusic starts
	/// directly. A pending fade flag is then cleared by Update.
	/// </summary>
	public void ForceStop()
	{
		foreach (KeyValuePair<string, AudioSource> pair in m_AudioMusicSources) 
		{
			AudioSource audioSource = pair.Value;
			audioSource.Stop();
		};
		
		foreach (KeyValuePair<string, AudioSource> pair in m_AudioSources) 
		{
			AudioSource audioSource = pair.Value;
			audioSource.Stop();
		};
		
		m_currentMusicAudioSource = null;
		m_nextMusicAudioSource = null;
	}
	
	/// <summary>
	/// Applies to every music source. PlayMusic and the fade hand-over still reset the volume from
	/// SystemOption.fMusicVolume.
	/// </summary>
	public void SetMusicVolume(float fVolume)
	{
		if ((bool)m_currentMusicAudioSource) {
			m_currentMusicAudioSource.volume = fVolume;
		}
		
		foreach (KeyValuePair<string, AudioSource> pair in m_AudioMusicSources) 
		{
			AudioSource audioSource = pair.Value;
			audioSource.volume = fVolume;
		};
	}
	
	/// <summary>
	/// The PlaySound overloads that take no volume overwrite this with SystemOption.fSoundVolume on
	/// each play.
	/// </summary>
	public void SetSoundVolume(float fVolume)
	{
		foreach (KeyValuePair<string, AudioSource> pair in m_AudioSources) 
		{
			AudioSource audioSource = pair.Value;
			audioSource.volume = fVolume;
		};
	}
}
