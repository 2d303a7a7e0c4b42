// Stand-in for the RENRELIA web view's Android object (com.nhnent.renrelia.unitywebview.CustomWebView): each view's
// page (read from file:// or over HTTP), margins and visibility in memory; a touch on a page's link to unity:<message>
// sends the message to the script by UnitySendMessage. Each page (or why it can't be read) and message is logged as a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using UnityEngine;

namespace OutsideSdks
{
    public class CustomWebView
    {
        public const string Name = "com.nhnent.renrelia.unitywebview.CustomWebView";

        /// <summary>Every view made, newest last.</summary>
        public static readonly List<CustomWebView> Views = new List<CustomWebView>();
        static readonly HttpClient http = new HttpClient();
        /// <summary>A page's link that sends a message: its address unity:message, then its text.</summary>
        static readonly Regex messageLinks = new Regex("<a href=\"unity:([^\"]*)\">([^<]*)</a>");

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
            Uri uri = new Uri(url);
            if (uri.IsFile)
            {
                try { Page = File.ReadAllText(uri.LocalPath); }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { Error = e.Message; }
                Console.WriteLine("[web view] page " + url + (Error != null ? " can't be read: " + Error : ""));
                return;
            }
            Console.WriteLine("[web view] page " + url);
            http.GetStringAsync(uri).ContinueWith(t =>
            {
                if (!t.IsFaulted) { Page = t.Result; return; }
                Error = t.Exception.InnerException.Message;
                Console.WriteLine("[web view] page " + url + " can't be read: " + Error);
            });
        }

        /// <summary>The texts of the shown page's message links.</summary>
        public string[] Links()
        {
            if (!Visible || Page == null) return new string[0];
            return messageLinks.Matches(Page).Select(m => m.Groups[2].Value).ToArray();
        }

        /// <summary>
        /// A touch on the link of that text on a shown page (the newest first), which sends its
        /// message; false where no shown page has such a link.
        /// </summary>
        public static bool Touch(string text)
        {
            for (int i = Views.Count - 1; i >= 0; i--)
            {
                if (!Views[i].Visible || Views[i].Page == null) continue;
                foreach (Match m in messageLinks.Matches(Views[i].Page))
                {
                    if (m.Groups[2].Value != text) continue;
                    Views[i].PageSends(Uri.UnescapeDataString(m.Groups[1].Value));
                    return true;
                }
            }
            return false;
        }

        /// <summary>The page's script sends a message to the script that owns the view.</summary>
        void PageSends(string message)
        {
            Console.WriteLine("[web view] message " + message);
            AndroidJava.UnitySendMessage(ObjectName, "OnSendWebMessage", message);
        }
    }
}
