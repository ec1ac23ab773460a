using UnityEngine;

public class FramesPerSecond : MonoBehaviour{
	public float updateInterval = 0.5f;
	
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	GameObject m_TextFPS;
	
	void Start()
	{
		m_TextFPS = GameObject.Find("TextFPS");
		m_TextFPS.GetComponent<UILabel>().text = string.Empty;
		
		timeleft = updateInterval;
	}

	void Update()
	{
		// On the live server no readout is kept, and the label stays empty from Start.
		if( GameMng.IsLiveServer() ) return;

		timeleft -= Time.deltaTime;
		// Adds one frame's scaled rate; at timeScale 2 and 60 real frames per second each frame
		// adds 120.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			if(m_TextFPS )
			{
				// Mean of the per-frame rates over the interval, not frames divided by elapsed
				// time.
				float fps = accum/frames;
				string format = string.Format("{0:F2} FPS\n", fps);
				string text = StringMng.GetInstance().SumString(format, Util.GameIP);
				m_TextFPS.GetComponent<UILabel>().text = text;
			}
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
