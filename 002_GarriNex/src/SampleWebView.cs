/*
 * Exercises CustomWebView from UI handlers. One handler loads the next queued sample page and, on
 * the first message back, shows it in a Text and destroys the view. Another loads fixed HTML, and
 * a third closes the view. Start must run first to fill the queue and find the CustomWebView on
 * this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SampleWebView : MonoBehaviour
{
	public Text text;
	
	/// <summary>
	/// Where the sample pages are served (a setting): by default a folder of this device.
	/// </summary>
	public static string sample_root = "file://" + Application.persistentDataPath + "/web_sample";

	/// <summary>
	/// Built when the component is created, so later changes to sample_root don't reach these URLs.
	/// </summary>
	private string sampleUrl1 = sample_root + "/FirstSample.html";
	private string sampleUrl2 = sample_root + "/SecondSample.html";
	private string sampleData = "<html><body>Hello, world!</body></html>";
	
	private Queue<string> urlQueue;
	
	private CustomWebView cs;
	
	private void Start()
	{
		urlQueue = new Queue<string>();
		urlQueue.Enqueue(sampleUrl1);
		urlQueue.Enqueue(sampleUrl2);
		
		cs = GetComponent<CustomWebView>();
	}
	
	public void OnUrlClicked()
	{
		cs.Init((string msg) => {
			text.text = msg;
			cs.Destroy();
		});
		cs.SetMargins(80, 80, 120, 60);
		// Once both URLs are dequeued, later clicks still init and set margins but load no page.
		if (urlQueue.Count > 0) {
			cs.LoadUrl(urlQueue.Dequeue());
		}
	}
	
	public void OnDataClicked()
	{
		cs.Init(null);
		cs.SetMargins(100, 100, 150, 150);
		cs.LoadData(sampleData);
	}
	
	public void OnClose()
	{
		cs.Destroy();
	}
}
