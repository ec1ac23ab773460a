/*
 * Cycles game speed through steps 1 to 4, stored in PlayerPrefs, and shows a matching sprite on
 * the Background child. The steps map to Time.timeScale values 1.0, 1.3, 1.6 and 2.0.
 * NextFrequenceTime advances and saves the step, StartVenture reapplies the saved step, and
 * ResetFrequenceTime drops to normal speed without saving.
 */
using UnityEngine;

public class FrequenceButton : MonoBehaviour {
	
	private static FrequenceButton instance;
	
	float fFrequenceTime;
	
	// Use this for initialization
	void Awake () 
	{
		if( PlayerPrefs.HasKey("TOO_FREQUENCETIME") ) {
			fFrequenceTime = PlayerPrefs.GetFloat("TOO_FREQUENCETIME");
		}
		else
		{
			// Defaults to step 1 and writes it, so StartVenture's later GetFloat finds a value.
			fFrequenceTime = 1;
			PlayerPrefs.SetFloat("TOO_FREQUENCETIME", fFrequenceTime );
		}
	}
	
	public static FrequenceButton GetInstance() 
	{
		// Finds an active instance in the scene on the first call and caches it.
		if (!instance)
		{
			instance = FindObjectOfType (typeof( FrequenceButton) ) as FrequenceButton;
			if (!instance)
				Debug.LogError ("There needs to be one active FrequenceButton script on a GameObject in your scene.");
		}
		
		return instance;
	}
	
	public void	ResetFrequenceTime()
	{
		fFrequenceTime = 1;
		Time.timeScale = fFrequenceTime;
		
		SetImage();
	}
	
	public void StartVenture()
	{
		fFrequenceTime = PlayerPrefs.GetFloat("TOO_FREQUENCETIME");
		SetFrequenceTime();
		SetImage();
	}
	
	void SetFrequenceTime()
	{
		// A step outside 1 to 4 leaves Time.timeScale unchanged.
		switch ((int) fFrequenceTime)
		{
		case 1:
			Time.timeScale = 1.0f;
			break;

		case 2:
			Time.timeScale = 1.3f;
			break;
			
		case 3:
			Time.timeScale = 1.6f;
			break;
			
		case 4:
			Time.timeScale = 2.0f;
			break;			
		}		
	}
	
	void NextFrequenceTime()
	{
		fFrequenceTime++;
		// Step 4 wraps back to 1.
		if( fFrequenceTime > 4 ) {
			fFrequenceTime = 1;
		}
		SetFrequenceTime();
		SetImage();
		PlayerPrefs.SetFloat("TOO_FREQUENCETIME", fFrequenceTime );
	}
	
	void SetImage()
	{
		UISlicedSprite image;
		image = transform.FindChild("Background" ).GetComponent<UISlicedSprite>() ;
	
		switch ((int) fFrequenceTime)
		{
		case 1:
			image.spriteName = "Frequence1x";
			break;

		case 2:
			image.spriteName = "Frequence2x";
			break;
			
		case 3:
			image.spriteName = "Frequence3x";
			break;
			
		case 4:
			image.spriteName = "Frequence4x";
			break;			
		}		
	}	
	
	// Use this for initialization
	void Start () 
	{		
	}
}
