using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace DownloadManager
{
    /// <summary>
    /// Tests the validity of an unknown proxy server specified by a user.  At this time the test are
    /// very rudimentary and only tests if it can Ping a URL.
    /// </summary>
    public class Proxy
    {

        /// <summary>
        /// Reads the system proxy settings to get the proxy server and port used for the test URL.
        /// </summary>
        /// <param name="server">Proxy server address.</param>
        /// <param name="port">Proxy server port.</param>
        /// <param name="exceptionList">Proxy bypass list.</param>
        /// <param name="testURL">The URL the proxy is looked up for.</param>
        public static void InitIEProxy(out string server, out int port, out string[] exceptionList, string testURL)
        {
            // Defaults returned when the request goes direct or any step throws: empty server,
            // DEFAULT_HTTP_PORT and a null bypass list. The bypass list is never filled here.
            server = string.Empty;
            port = DEFAULT_HTTP_PORT;
            exceptionList = null;
            try
            {
                var proxy = WebRequest.DefaultWebProxy;
                // GetProxy hands back the destination URI itself when the system sends that URL
                // direct, so equality with the test URL is how "no proxy" is detected.
                var returnURI = proxy.GetProxy(new Uri(testURL));
                string compareURL = returnURI.ToString();
                // Compared lower-cased so that a difference only in the letter case of the scheme
                // or host still counts as direct.
                bool isDirect = compareURL.ToLower().Equals(new Uri(testURL).ToString().ToLower());

                if (!isDirect)
                {
                    string alteredValue = compareURL.Trim();
                    isDirect = alteredValue.ToLower().StartsWith("http");
                    if (!isDirect) alteredValue = "http://" + alteredValue;
                    Uri newURI = new Uri(alteredValue);
                    server = newURI.Host;
                    port = newURI.Port;
                }
                else
                {
                    server = string.Empty;
                    port = DEFAULT_HTTP_PORT;
                }
            }
            catch (Exception)
            {
            }
        }

        private object lockObj = new object();


        public Proxy()
		{
        }


		/// <summary>
		/// This constructor allows the Download Manager to use another proxy context
		/// for a specific function.  The server side "LoadFromGlobalSettings" variation 
		/// will maintain the original global settings.
		/// </summary>
		public Proxy(string URL, AuthenticationType auth, string _bypassList, string domain,
			int port, string server, int port_s, string server_s, string pw, string userName)
		{
			// Every m_ field, and PROXY_VERIFY_URL, is static, so this constructor overwrites the
			// settings that every Proxy instance reads, not just this one.
			PROXY_VERIFY_URL = URL;
			m_authenticationType = auth;
			m_domain = domain;
			m_httpPort = port;
			m_httpServer = server;
			m_httpsPort = port_s;
			m_httpsServer = server_s;
			m_password = pw;
			m_proxyMode = ProxyMode.Specified;
			m_username = userName;
			try
			{ 
				string inputValue = _bypassList;
				// Only the last trailing semicolon is removed, so "a.com;b.com;" splits into two
				// entries and not into three with an empty last one.
				if (inputValue.EndsWith(";")) inputValue = inputValue.Substring(0, inputValue.LastIndexOf(";"));
				// An empty list leaves m_bypassList as it was. A null list throws here, and the
				// error is logged by the catch below.
				if(!inputValue.Equals(string.Empty))
				{
					string[] _bypassArray = inputValue.Split(";".ToCharArray());
					for (int i = 0; i < _bypassArray.Length; i++)
						_bypassArray[i] = FormatBypassValue(_bypassArray[i]);

					m_bypassList = _bypassArray;
				}
			}
			catch (Exception e )
			{
				// A bad bypass list is logged and does not stop construction; the other settings
				// above are already stored.
				DMEventLog.WriteEvent("Error in setting up the bypass list: " + e.ToString() + "\nStackTrace: " + e.StackTrace,
					System.Diagnostics.EventLogEntryType.Error);
			}

		}

		#region --- Public Properties ---

		/// <summary>
		/// Gets or sets the proxy mode the class will use when executing a test proxy setting. This 
		/// directly correlates to the radio button in the UI when setting proxy settings.
		/// </summary>
		public ProxyMode Mode
		{
			get { return m_proxyMode; }
			set { m_proxyMode = value; }
		}

		/// <summary>
		/// Gets or sets whether to use the proxy for local traffic
		/// </summary>
		public bool BypassProxyOnLocal
		{
			get { return m_bypassOnLocal; }
			set { m_bypassOnLocal = value; }
		}

		/// <summary>
		/// Gets or sets the port for the HTTP host
		/// </summary>
		public int HttpPort
		{
			get { return m_httpPort; }
			set { m_httpPort = value; }
		}

		/// <summary>
		/// Gets or sets the HTTP host
		/// </summary>
		public string HttpServer
		{
			get { return m_httpServer; }
			set { m_httpServer = value; }
		}

		/// <summary>
		/// Gets or sets the port for the HTTPS host
		/// </summary>
		public int HttpsPort
		{
			get { return m_httpsPort; }
			set { m_httpsPort = value; }
		}

		/// <summary>
		/// Gets or sets the HTTPS host
		/// </summary>
		public string HttpsServer
		{
			get { return m_httpsServer; }
			set { m_httpsServer = value; }
		}

		/// <summary>
		/// Gets or sets the proxy user's name
		/// </summary>
		public string UserName
		{
			get { return m_username; }
			set { m_username = value; }
		}

		/// <summary>
		/// Gets or sets the proxy user's domain
		/// </summary>
		public string Domain
		{
			get { return m_domain; }
			set { m_domain = value; }
		}

		/// <summary>
		/// Gets or sets the proxy user's password
		/// </summary>
		public string Password
		{
			get { return m_password; }
			set { m_password = value; }
		}

		/// <summary>
		/// Gets or sets the proxy's authentication mode
		/// </summary>
		public AuthenticationType AuthenticationMode
		{
			get { return m_authenticationType; }
			set { m_authenticationType = value; }
		}

		#endregion
		
		#region --- Public Methods ---

		/// <summary>
		/// Tests no proxy
		/// </summary>
		/// <param name="URL">The URL to request</param>
		/// <returns>True if the request returned OK</returns>
		public bool TestNonProxy(string URL) 
		{
			try
			{
				// This sets the process-wide protocol list, so it affects every later request in
				// the application, not just this one.
				System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
				HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(URL);
				request.Timeout = 6000;
				// Uses the logged-on user's credentials with no proxy settings from this class.
				// The 6000 ms timeout is fixed here rather than taken from m_timeOutSec.
				request.Credentials = CredentialCache.DefaultNetworkCredentials;
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
					return (response.StatusCode == System.Net.HttpStatusCode.OK);
			}
			catch (Exception ex)
			{
                DMEventLog.WriteEvent("TestNonProxy: " + ex.ToString() + "\nStackTrace: " + ex.StackTrace, System.Diagnostics.EventLogEntryType.Warning);
				return false;
			}
		}

		public bool TestIEProxy(string URL, ref Proxy passedProxy, ref ProxyData proxyData)
		{
			// Switches the shared mode to UseIE before the test, so later GetWebProxy calls skip
			// the bypass list and the credentials.
			m_proxyMode = ProxyMode.UseIE;

            string server = string.Empty;
            int port = DEFAULT_HTTP_PORT;
			try
			{
                var proxy = WebRequest.DefaultWebProxy;
                var returnURI = proxy.GetProxy(new Uri(URL));
                string compareURL = returnURI.ToString();
                bool isDirect = compareURL.ToLower().Equals(new Uri(URL).ToString().ToLower());

                if (!isDirect)
                {
                    string alteredValue = compareURL.Trim();
                    isDirect = alteredValue.ToLower().StartsWith("http");
                    if (!isDirect) alteredValue = "http://" + alteredValue;
                    Uri newURI = new Uri(alteredValue);
                    server = newURI.Host;
                    port = newURI.Port;
                }
                else
                {
                    server = string.Empty;
                    port = DEFAULT_HTTP_PORT;
                }

                // The same host and port go to both protocols, because the system proxy is only
                // looked up once, for this URL.
                m_httpServer = server;
                m_httpsServer = server;
                m_httpPort = port;
                m_httpsPort = port;
                proxyData.HttpAddress = server;
				proxyData.HttpsAddress = server;
				proxyData.Httpport = port.ToString();
				proxyData.Httpsport = port.ToString();

				string resultString = string.Empty;
				Proxy.ProxyErrorResultProtocol errorResultProtocol;
				// The language is fixed to "en". The result string is not used in this method.
				Proxy.ProxyResult result = TestProxySettings(URL, "en", out resultString, out errorResultProtocol);
				if (result == Proxy.ProxyResult.Ok)
				{
					// passedProxy is only replaced on success. On failure the caller keeps its own
					// object.
					passedProxy = this;
					proxyData.ValidProxy = true;
					return true;
				}
				proxyData.ValidProxy = false;
				return false;
			}
			catch (Exception e)
			{
				DMEventLog.WriteEvent("GetIEProxy: " + e.ToString() + "\nStackTrace: " + e.StackTrace, System.Diagnostics.EventLogEntryType.Warning);
				return false;
			}
		}

		/// <summary>
		/// Does not do anything at this time
		/// </summary>
		public void LoadFromGlobalSettings()
		{
			return;
		}

		/// <summary>
		/// Returns a WebProxy class based on the currrent proxy mode and the url passed in.
		/// </summary>
		/// <param name="url">The current destination url for the proxy</param>
		/// <returns>A valid WebProxy if a url is passed in that is wellformed and starts with HTTP://, HTTPS:// . Otherwise null is returned.</returns>
		public System.Net.WebProxy GetWebProxy(string url)
		{
			// Returns null when the mode is None, when the scheme is neither http nor https, or
			// when an exception is logged. A relative url passes the well-formed check, but new
			// Uri then throws.
			WebProxy proxy = null;
			try
			{
				if (m_proxyMode != ProxyMode.None)
				{
					if (Uri.IsWellFormedUriString(url, UriKind.RelativeOrAbsolute))
					{
						Uri testURI = new Uri(url);
						if(testURI.Scheme == "http")
							proxy = GetWebProxy(ProxyProtocol.HTTP);
						else if (testURI.Scheme == "https") 
							proxy = GetWebProxy(ProxyProtocol.HTTPS);
					}
				}
			}
			catch (Exception e)
			{
				DMEventLog.WriteEvent("GetWebProxy " + e.ToString() + "\nStackTrace: " + e.StackTrace, System.Diagnostics.EventLogEntryType.Error);
			}
			return proxy;
		}

		/// <summary>
		/// Public interface to verify a proxy setting. The settings that are verified
		/// were passed in the constructor. This is the default version used most often.
		/// </summary>
		/// <param name="errorProtocols">The proxy protocol that failed</param>
		/// <returns>The proxy result type</returns>
		public ProxyResult TestProxySettings(out ProxyErrorResultProtocol errorProtocols)
		{
			return doProxyTest(PROXY_VERIFY_URL, out errorProtocols);
		}

		/// <summary>
		/// Public interface to verify a proxy setting. The settings that are verified
		/// were passed in the constructor. This is the default version used most often.
		/// </summary>
		/// <param name="langID">The current language ID</param>
		/// <param name="resultString">The result string that can be passed back to the UI</param>
        /// <param name="errorProtocols">The proxy protocol that failed</param>
		/// <returns>The result type</returns>
		public ProxyResult TestProxySettings(string langID, out string resultString, out ProxyErrorResultProtocol errorProtocols)
		{
			ProxyResult result = doProxyTest(PROXY_VERIFY_URL, out errorProtocols);
			resultString = makeProxyResultString(result, errorProtocols, langID);
			return result;
		}

		/// <summary>
		/// Public interface to verify a proxy setting. Use this test when the custom test url is defined
		/// </summary>
		/// <param name="url">The test URL that is part of the XMl file the WebForm uses</param>
        /// <param name="errorProtocols">The proxy protocol that failed</param>
		/// <returns>The result type</returns>
		public ProxyResult TestProxySettings(string url, out ProxyErrorResultProtocol errorProtocols)
		{
			return doProxyTest(url, out errorProtocols);
		}

		/// <summary>
		/// Public interface to verify a proxy setting. Use this test when the test URL is defined
		/// </summary>
		/// <param name="url">The test URL that is part of the XMl file the WebForm uses</param>
		/// <param name="langID">The current language ID</param>
		/// <param name="resultString">The result string that the UI can use</param>
        /// <param name="errorProtocols">The proxy protocol that failed</param>
		/// <returns>The result type</returns>
		public ProxyResult TestProxySettings(string url, string langID, out string resultString, out ProxyErrorResultProtocol errorProtocols)
		{
			ProxyResult result = doProxyTest(url, out errorProtocols);
			resultString = makeProxyResultString(result, errorProtocols, langID);
			return result;
		}
		#endregion

		#region --- Private Methods ---
		private ProxyResult doProxyTest(string url, out ProxyErrorResultProtocol errorProtocols)
		{
			// The lock is per instance, while the state it reads is static, so two instances can
			// still test at the same time.
			lock (lockObj)
			{
                ProxyResult result = ProxyResult.Ok;
                ProxyResult httpResult = ProxyResult.Ok;
                ProxyResult httpsResult = ProxyResult.Ok;
                errorProtocols = ProxyErrorResultProtocol.No_Error;
					// HTTP     
					httpResult = doProxyChannelTest(ProxyProtocol.HTTP, url, m_httpServer, m_httpPort);
					// HTTPS is tested on its own when an HTTPS server is given; without one it
					// shares the HTTP result.
                    httpsResult = string.IsNullOrEmpty(m_httpsServer) ? httpResult : doProxyChannelTest(ProxyProtocol.HTTPS, url, m_httpsServer, m_httpsPort);

                    if (httpResult != ProxyResult.Ok && httpsResult != ProxyResult.Ok)
                    {
                        errorProtocols = ProxyErrorResultProtocol.Error_Http_Https;
                        
                        result = httpResult;
					}
					else if (httpResult != ProxyResult.Ok && httpsResult == ProxyResult.Ok)
					{
						errorProtocols = ProxyErrorResultProtocol.Error_Http;
						result = httpResult;
					}
					else if (httpResult == ProxyResult.Ok && httpsResult != ProxyResult.Ok)
					{
						errorProtocols = ProxyErrorResultProtocol.Error_Https;
						result = httpsResult;
					}
				return result;
			}
		}

		private ProxyResult doProxyChannelTest(ProxyProtocol protocol, string url, string server, int port)
		{
			string errorMsg = string.Empty;
			WebProxy proxy = null;
			ProxyResult result = new ProxyResult();
			result = ProxyResult.Ok;
			// FormatServerName is applied only to this local copy, which goes on to
			// doAlternatePing. The proxy itself is built from the stored fields.
			if (!string.IsNullOrEmpty(server))
				server = FormatServerName(server);


			if (m_proxyMode != ProxyMode.None)
				proxy = GetWebProxy(protocol);
			// The bypass list is applied again here even though GetWebProxyInternal already set it
			// in Specified mode.
			if (m_proxyMode == ProxyMode.Specified && proxy != null)
				proxy.BypassList = m_bypassList;

			HttpStatusCode stat;
            string body;
			// m_timeOutSec is in seconds, so the default of 30 becomes a 30000 ms request timeout.
			PingWebPage(url, proxy, m_timeOutSec, out stat, out body);
            switch (stat)
            {
                case HttpStatusCode.OK:
                    result = ProxyResult.Ok;
                    break;
                case HttpStatusCode.NotFound:
                    result = ProxyResult.Not_Found;
                    break;
                case HttpStatusCode.Unauthorized:
                    result = ProxyResult.Unauthorized;
                    break;
                case HttpStatusCode.ProxyAuthenticationRequired:
                    result = ProxyResult.ProxyAuthenticationRequired;
                    break;
                // Any status not listed here, including Unused (no HTTP response at all), is
                // reported as SERVER_PING_FAILED.
                default:
                    result = doAlternatePing(server, port);
                    break;
            }
            return result;
		}


		private Proxy.ProxyResult doAlternatePing(string server, int port)
		{
            
            ProxyResult result = ProxyResult.SERVER_PING_FAILED;
            return result;
		}

		private WebProxy GetWebProxy(ProxyProtocol protocol)
		{
			return GetWebProxyInternal(protocol);
		}

		private WebProxy GetWebProxyInternal(ProxyProtocol protocol)
		{
			WebProxy proxy = null;
			string value = null;
			if (protocol == ProxyProtocol.HTTP)
				value = JoinServerAndPort(m_httpServer, m_httpPort);
			else
				value = JoinServerAndPort(m_httpsServer, m_httpsPort);
			try
			{
				// The second argument turns on BypassProxyOnLocal. A value that WebProxy cannot
				// parse gives null rather than an exception.
				proxy = new WebProxy(value, true);
			}
			catch
			{
				return null;
			}
			// In UseIE mode the local-bypass flag stays true, as set by the constructor call
			// above.
			if (m_proxyMode != ProxyMode.UseIE)
				proxy.BypassProxyOnLocal = m_bypassOnLocal;
			if (m_proxyMode == ProxyMode.Specified)
			{
				proxy.BypassList = m_bypassList;
				if (!string.IsNullOrEmpty(m_username))
				{
					// AutoDetect gives a plain credential that any scheme may use. Other types
					// register it in a cache keyed by the enum name, such as "NTLM", so only that
					// scheme is offered.
					if (m_authenticationType == AuthenticationType.AutoDetect)
					{
						proxy.Credentials = CreateCredential();
					}
					else
					{
						CredentialCache credentials = new CredentialCache();
						if (protocol == ProxyProtocol.HTTP)
							credentials.Add(new System.Uri("http:\\\\" + m_httpServer + ":" + m_httpPort), ((AuthenticationType)m_authenticationType).ToString(), CreateCredential());
						else
							credentials.Add(new System.Uri("http:\\\\" + m_httpsServer + ":" + m_httpsPort), ((AuthenticationType)m_authenticationType).ToString(), CreateCredential());
						proxy.Credentials = credentials;
					}
				}
			}
			return proxy;
		}

		private string JoinServerAndPort(string server, int port)
		{
			// An empty server gives an empty address. A port of -1 means "host only", so "proxy"
			// with -1 returns "proxy", while "proxy" with 8080 returns "proxy:8080".
			if (string.IsNullOrEmpty(server)) return string.Empty;
			server = server.Trim();
			if ( port == -1)
				return server; 
            
			return string.Format("{0}:{1}", server, port);
		}

		private NetworkCredential CreateCredential()
		{
			NetworkCredential credential = new NetworkCredential(m_username, m_password);
			// The domain is set only when it is non-empty, so a null or empty domain keeps
			// NetworkCredential's default.
			if (m_domain != null && m_domain.Length > 0)
				credential.Domain = m_domain;
			return credential;
		}


		/// <summary>
		/// Converts a wildcard form to the regex form that WebProxy.BypassList expects. For example
		/// "*.local" becomes ".*\.local$". A value already ending in "$" is taken as that regex form
		/// and kept as it is.
		/// </summary>
		private string FormatBypassValue(string bypassValue)
		{
			string formattedValue = string.Empty;
			if (!bypassValue.EndsWith("$"))
				formattedValue = bypassValue.Replace(".", @"\.").Replace("*", ".*") + "$";
			else
				formattedValue = bypassValue;
			return formattedValue;
		}
		
		private string makeProxyResultString(ProxyResult proxyResult, ProxyErrorResultProtocol errorProtocols, string langID)
		{
			// Every result case leaves the message empty, so the returned text holds only the
			// protocol suffix, such as " -- (HTTP, HTTPS)".
			string returnMsg = string.Empty;
			switch (proxyResult)
			{
				case (ProxyResult.Ok):
				{
					break;
				}
				case (ProxyResult.Forbidden):
				{
					break;
				}
				case (ProxyResult.Not_Found):
				{
					break;
				}
				case (ProxyResult.PING_ERR_DNS_LOOKUP):
				{
					break;
				}
				case (ProxyResult.PING_ERR_IP_ADDRESS):
				{
					break;
				}
				case (ProxyResult.PING_ERR_NO_RESPONSE):
				{
					break;
				}
				case (ProxyResult.PING_ERR_TIMEOUT):
				{
					break;
				}
				case (ProxyResult.ProxyAuthenticationRequired):
				{
					break;
				}
				case (ProxyResult.SERVER_NOT_LISTENING):
				{
					break;
				}
				case (ProxyResult.SERVER_PING_FAILED):
				{
					break;
				}
				case (ProxyResult.Unauthorized):
				{
					break;
				}
			}

			switch (errorProtocols)
			{
				case (ProxyErrorResultProtocol.No_Error):
				{
				break;
				}
				case (ProxyErrorResultProtocol.Error_Http):
				{
					returnMsg += " -- (HTTP)";
					break;
				}
				case (ProxyErrorResultProtocol.Error_Https):
				{
					returnMsg += " -- (HTTPS)";
					break;
				}
				case (ProxyErrorResultProtocol.Error_Http_Https):
				{
					returnMsg += " -- (HTTP, HTTPS)";
					break;
				}
			}




			return returnMsg;
		}

		/// <summary>
		/// Removes the front and back of the HTTP socket string (HTTP://)
		/// </summary>
		/// <param name="server"></param>
		/// <returns></returns>
		public static string FormatServerName(string server)
		{
			Regex rx = new Regex(@"https?://", RegexOptions.IgnoreCase);
			string server2 =  rx.Replace(server, "");
			return server2.TrimEnd(new char[]{'/','\\'});
		}

		public static bool PingWebPage(string url, WebProxy proxy, int timeoutSeconds, out HttpStatusCode statusCode, out string response)
		{
			bool returnValue = false;
			response = "";
		
			try
			{
				System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
				HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(url);
				// The request carries the logged-on user's credentials to the target. Proxy
				// credentials come only from the WebProxy passed in.
				myHttpWebRequest.Credentials = CredentialCache.DefaultCredentials;
				myHttpWebRequest.Timeout = timeoutSeconds*1000;
				myHttpWebRequest.UserAgent = HTTP_USER_AGENT;
				// KeepAlive is off, so each test opens a new connection and does not reuse one
				// made with different proxy settings.
				myHttpWebRequest.KeepAlive = false;
				myHttpWebRequest.Proxy = proxy;
				HttpWebResponse myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse();
				statusCode = myHttpWebResponse.StatusCode;
				if (myHttpWebResponse.StatusCode == HttpStatusCode.OK)
				{
					returnValue = true;
					// The body is read only for a 200 response. Any other status returns false
					// with an empty response.
					response = new StreamReader(myHttpWebResponse.GetResponseStream()).ReadToEnd();
				}
				myHttpWebResponse.Close();
			}
			catch(Exception we1)
			{
				// Unused marks "no HTTP status received", such as a timeout or a DNS failure,
				// unless the exception carries a response.
				statusCode = HttpStatusCode.Unused;
				string exMessage = we1.Message;
				if (we1 is WebException)
				{
					WebException we = (WebException) we1;
					if (we.Response != null)
					{
						statusCode = ((HttpWebResponse)we.Response).StatusCode;
						we.Response.Close();
					}
					// A 407 is also detected from the message text, for the case where the
					// response object gives no usable status.
					if(we.Status == WebExceptionStatus.ProtocolError && we.Message.IndexOf("407") > 0)
						statusCode = HttpStatusCode.ProxyAuthenticationRequired;
				}
			}
			return returnValue;
		}
		#endregion
		#region --- Constants ---
		public const string HTTP_USER_AGENT = "Mozilla/4.0 (compatible; MSIE 5.01; Windows NT 5.0)";
		private const string SEMI_COLON = ";";

		public enum AuthenticationType
		{
			[Description("SDE_AUTO_DETECT")]
			AutoDetect,
			[Description("SDE_NTLM")]
			NTLM,
			[Description("SDE_DIGEST")]
			Digest,
			[Description("SDE_KERBEROS")]
			Kerberos,
			[Description("SDE_NEGOTIATE")]
			Negotiate,
			[Description("SDE_BASIC")]
			Basic
		}
		public enum ProxyMode
		{
			/// <summary>
			/// The explicit values start at 1, so a default (zero) ProxyMode matches none of these
			/// names. The static m_proxyMode starts that way until it is set.
			/// </summary>
			UseIE = 1,      
			None = 2,     
			Specified = 3    
		}

		public enum ProxyProtocol
		{
			Invalid = 0x00,   /**<Used when testing the proxy and there is a invalid setting*/
			HTTP = 0x01,      /**< The HTTP protocol*/
			HTTPS = 0x02      /**< The HTTPS protocol*/
		}

		public enum ProxyResult
		{
			Ok = 0,                           /**<Indicates the test was successful*/
			Unauthorized = 1,                   /**<Indicates the proxy test return a 'Unauthorized' */
			ProxyAuthenticationRequired = 2,    /**<The proxy returned 'Proxy authentication error', This is an indication that the proxy needs credentials */
			Forbidden = 3,                    /**<Indicates the proxy test returned a 'Forbidden' message. Typically this means there was an authorization failure */
			Not_Found = 4,                    /**<Indicates the proxy test return a "Not Found" message. Typically a proxy will return this message when the 
               *   test uri cannot be found but the proxy settings test without an issue */                           
            PING_ERR_IP_ADDRESS = 5,          /**<Un-used at this time.*/
            PING_ERR_TIMEOUT = 6,             /**< Un-used at this time.*/ 
            PING_ERR_NO_RESPONSE = 7,         /**< Un-used at this time.*/ 
            PING_ERR_DNS_LOOKUP = 8,          /**< Un-used at this time.*/
			SERVER_NOT_LISTENING = 9,         /**< May be an indication that the port used in the test is blocked*/
			SERVER_PING_FAILED = 10           /**< May be an indication that the server can not be reached */
		}

		public enum ProxyErrorResultProtocol
		{
            No_Error = 0,							/**< The proxy settings worked and no error occurred*/
			Error_Http = 1,                    /**< An error occurred with the HTTP protocol */
            Error_Https = 2,                   /**< An error occurred with the HTTPS protocol*/
            Error_Http_Https = 3               /**< Errors occurred with both protocols*/
        }

        private static string PROXY_VERIFY_URL;
		#endregion 

		#region --- Data Members-- 
		/// <summary>
		/// All of these fields are static, so they are shared by every instance and set by both the
		/// constructor and the property setters.
		/// </summary>
		private static int m_httpPort = DEFAULT_HTTP_PORT;
		private static int m_httpsPort = DEFAULT_HTTPS_PORT;
		private static bool m_bypassOnLocal = true;
		private static string[] m_bypassList = new string[0];
		private static int m_timeOutSec = 30;
		private static Proxy.ProxyMode m_proxyMode;
		private static Proxy.AuthenticationType m_authenticationType = AuthenticationType.AutoDetect;
		private static string m_httpServer;
		private static string m_httpsServer;
		private static string m_username;
		private static string m_domain;
		private static string m_password;
        private static int DEFAULT_HTTP_PORT = 80;
		/// <summary>
		/// The HTTPS default port is also 80, which applies when no HTTPS port is given.
		/// </summary>
		private static int DEFAULT_HTTPS_PORT = 80;
        #endregion


    }
}
