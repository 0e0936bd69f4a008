// Stand-in Unity player (host): the device's name lookup for the code's own HttpWebRequests. When the web
// setting (WWW.SERVER_ADDR_SETTING) is given, requests to the code's web hosts (under .example) go to that
// loopback address, as the stand-in WWW sends its requests; other addresses stay as they are.
using System;
using System.Net;
using UnityEngine;

#pragma warning disable SYSLIB0014	// WebRequest: the API the code itself uses

sealed class WebHosts : IWebRequestCreate
{
	static bool s_Registered;

	public static void Register()
	{
		if (!s_Registered) s_Registered = WebRequest.RegisterPrefix("http://", new WebHosts());
	}

	public WebRequest Create(Uri uri)
	{
		return WebRequest.CreateHttp(WWW.ToWebServer(uri));
	}
}
