// Stand-in for the in-app browser plugin's webview component: it keeps the URL asked for but shows no page; its cookie store is real.
using System;
using System.Net;
using UnityEngine;

namespace Webview
{
    public class WebviewObject : MonoBehaviour
    {
        readonly CookieContainer m_cookies = new CookieContainer();

        public string userAgent
        {
            get { return "Mozilla/5.0 (Linux; Android) StandInWebview/1.0"; }
        }

        // The page last asked for; nothing is fetched or shown.
        public string url { get; private set; }

        public void LoadURL(string url)
        {
            this.url = url;
        }

        // The value of the cookie that a request to url would carry, or an empty string.
        public string GetCookie(string url, string name)
        {
            Cookie cookie = m_cookies.GetCookies(new Uri(url))[name];
            return cookie == null ? string.Empty : cookie.Value;
        }

        // Sets a cookie for the domain, or for the url's host when no domain is given; an empty value clears it.
        public void SetCookie(string url, string name, string value, string domain = null)
        {
            m_cookies.Add(new Cookie(name, value, "/", string.IsNullOrEmpty(domain) ? new Uri(url).Host : domain));
        }
    }
}
