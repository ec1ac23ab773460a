// Stand-in for the Android WebView plug-in: there is no screen to show a page on, so opening logs the address and closing forgets it.
using UnityEngine;

public class WebView
{
	string m_url;

	/// <summary>
	/// Shows url in a view inset by the given margins.
	/// </summary>
	public void OpenWebView(string url, int left, int top, int right, int bottom)
	{
		m_url = url;
		Debug.Log("WebView: open " + url);
	}

	public void CloseWebView()
	{
		if (m_url != null) Debug.Log("WebView: close " + m_url);
		m_url = null;
	}
}
