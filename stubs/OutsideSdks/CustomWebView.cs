// Stand-in for the RENRELIA web view's Android object (com.nhnent.renrelia.unitywebview.CustomWebView): each view's
// page (read from file:// or over HTTP), margins and visibility in memory; a page's message reaches the script by UnitySendMessage.
// Each page and message is logged as a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using UnityEngine;

namespace OutsideSdks
{
    public class CustomWebView
    {
        public const string Name = "com.nhnent.renrelia.unitywebview.CustomWebView";

        /// <summary>Every view made, newest last.</summary>
        public static readonly List<CustomWebView> Views = new List<CustomWebView>();
        static readonly HttpClient http = new HttpClient();

        public static void Install()
        {
            Views.Clear();
            AndroidJava.RegisterFactory(Name, args =>
            {
                CustomWebView v = new CustomWebView();
                Views.Add(v);
                return v;
            });
        }

        public string ObjectName, Url, Page, Error;
        public bool Visible, Destroyed;
        public int[] Margins;

        public void init(string objectName) { ObjectName = objectName; }
        public void setVisibility(bool visible) { Visible = visible; }
        public void setMargins(int left, int right, int top, int bottom) { Margins = new[] { left, right, top, bottom }; }
        public void destroy() { Destroyed = true; Visible = false; }

        public void loadData(string data, string mimeType, string encoding, bool visible)
        {
            Url = null;
            Page = data;
            Visible = visible;
            Console.WriteLine("[web view] page data " + mimeType + ", " + data.Length + " characters");
        }

        /// <summary>The page is read at once from a file, on another thread over HTTP; a failure is kept as the view's error.</summary>
        public void loadUrl(string url, bool visible)
        {
            Url = url;
            Page = Error = null;
            Visible = visible;
            Console.WriteLine("[web view] page " + url);
            Uri uri = new Uri(url);
            if (uri.IsFile)
            {
                try { Page = File.ReadAllText(uri.LocalPath); }
                catch (IOException e) { Error = e.Message; }
            }
            else http.GetStringAsync(uri).ContinueWith(t => { if (t.IsFaulted) Error = t.Exception.InnerException.Message; else Page = t.Result; });
        }

        /// <summary>The page's script sends a message to the script that owns the view.</summary>
        public void PageSends(string message)
        {
            Console.WriteLine("[web view] message " + message);
            AndroidJava.UnitySendMessage(ObjectName, "OnSendWebMessage", message);
        }
    }
}
