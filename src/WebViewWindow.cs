/*
 * Shows a panel that frames an embedded web view. ShowWeb raises the panel to z -1200, shows it
 * and opens the page through Title.webView, and OnClose hides the panel and closes the view.
 */
using UnityEngine;

public class WebViewWindow : MonoBehaviour {

	private static WebViewWindow instance;
	
	public UIPanel m_Panel;

	public static WebViewWindow GetInstance()
	{
		if(!instance) 
		{ 
			instance = Object.FindObjectOfType(typeof(WebViewWindow)) as WebViewWindow;
			if(!instance) 
			{ 
				Debug.LogError("There needs to be one active WebViewWindow script on a GameObject in your scene."); 
			} 
		} 
		
		return instance; 
	} 

	void Awake() 
	{
		// Hidden at load, so the panel appears only through ShowWeb.
		m_Panel.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClose()
	{
		m_Panel.gameObject.SetActive(false);

		Title.webView.CloseWebView();
	}

	public void ShowWeb(string str)
	{
		Vector3 vPos = m_Panel.transform.localPosition;
		vPos.z = -1200;
		m_Panel.transform.localPosition = vPos;
		m_Panel.gameObject.SetActive(true);

		Title.webView.OpenWebView( str, 50, 110, 50, 20 );
	}
}
