// Stand-in for the unity-webview plugin's WebViewObject: a native web view laid over the game.
// It reports what it is asked to show under "[WebView]"; the page's messages come as a message
// CallFromJS to its object (here the player sends it for the page), handed to the Init callback.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;
	string url;

	public void Init (Action<string> callback, bool transparent = false)
	{
		this.callback = callback;
		Debug.Log ("[WebView] init" + (transparent ? " (transparent)" : ""));
	}

	public void LoadURL (string url)
	{
		this.url = url;
		Debug.Log ("[WebView] load " + url);
	}

	public void SetMargins (int left, int top, int right, int bottom)
	{
		Debug.Log ("[WebView] margins " + left + "," + top + "," + right + "," + bottom);
	}

	public void SetVisibility (bool visibility)
	{
		Debug.Log ("[WebView] " + (visibility ? "shown" : "hidden"));
	}

	/// <summary>A message from the page's script to the game.</summary>
	public void CallFromJS (string message)
	{
		Debug.Log ("[WebView] message " + message);
		callback (message);
	}

	void OnDestroy ()
	{
		Debug.Log ("[WebView] closed" + (url == null ? "" : " " + url));
	}
}
