/*
 * Wraps an Android Java web view reached through AndroidJavaObject. Init creates it and passes
 * this GameObject's name. The later calls forward visibility, margins and content, and Destroy
 * releases it and clears the reference. Messages come back through OnSendWebMessage, which hands
 * each one to the callback given to Init, if there is one.
 */
using System;
using UnityEngine;

public class CustomWebView : MonoBehaviour
{
	private AndroidJavaObject cwv = null;
	private WebMessageDelegate cb = null;
	
	public delegate void WebMessageDelegate(string message);
	
	public void Init(WebMessageDelegate callback)
	{
		cb = callback;
		this.cwv = new AndroidJavaObject(
			"com.nhnent.renrelia.unitywebview.CustomWebView");
		this.cwv.Call("init", gameObject.name);
	}
	
	public void SetVisibility(bool visible)
	{
		// Calls before Init or after Destroy find cwv null and do nothing.
		if (this.cwv != null) {
			this.cwv.Call("setVisibility", visible);
		}
	}
	
	public void SetMargins(int left, int right, int top, int bottom)
	{
		if (this.cwv != null) {
			this.cwv.Call("setMargins", left, right, top, bottom);
		}
	}
	
	public void LoadUrl(string url, bool visible = true)
	{
		if (this.cwv != null) {
			this.cwv.Call("loadUrl", url, visible);
		}
	}
	
	public void LoadData(string data, bool visible = true)
	{
		if (this.cwv != null) {
			this.cwv.Call("loadData", data, "text/html; charset=UTF-8", String.Empty, 
				visible);
		}
	}
	
	public void Destroy()
	{
		if (this.cwv != null) {
			this.cwv.Call("destroy");
			this.cwv = null;
		}
	}
	
	public void OnSendWebMessage(string message)
	{
		if (cb != null) {
			cb(message);
		}
	}
}
