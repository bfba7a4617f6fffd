/*
 * Turns a slide URL into server connection details with a fixed port of 6010, taking the user name
 * and password from URL arguments. Any failure returns null with slideId 0.
 */
using System;

using DSStore.Transport;
using System.ServiceModel;
using DSCommon;

namespace DSExporter
{
	class UrlParser
	{
		public static ServerInfo TryParse(string url,out int slideId)
		{
			ServerInfo si = null;
			  
			try
			{
				SlideUrl surl = new SlideUrl(url);

				si = new ServerInfo();
				si.ServerName = surl.Server;
				si.Port = 6010;
				si.UserName = surl.GetArgument("UserName");
				si.Password = surl.GetArgument("Password");
				slideId = surl.SlideID;
			}
			catch
			{
				si = null;
				slideId = 0;
			}

			return si;  
		}
	}
}
