/*
 * Asks remote lookup servers for the categories of a URL, domain or subdomain, and reads the
 * answers back from a keyed store reached through eval_w9, where each key is "pageCAT:",
 * "domainCAT:" or "subdomainCAT:" followed by the URL or host. RequestCategories skips the request
 * when that key already holds an answer or the URL is still pending; otherwise it marks the URL
 * pending and SendLookupRequest sends an asynchronous GET whose completion is handled by eval_rg.
 * HandleLookupResponse stores the reply under the same key and clears the pending mark.
 * LoadCategories and DescribeCategories poll the store for those keys, while NextServer and
 * RequestCategories share serverIndex to fail over and later return to the first server.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Linq;
using System.Net.Security;
using System.Text;
using System.Security.Cryptography;
using System.Threading;
using System.Collections.Generic;

internal class CategoryLookup
{	
	private ConcurrentDictionary<string, eval_jz> firstCache;
	private ConcurrentDictionary<string, eval_jz> secondCache;
	private ConcurrentDictionary<string, eval_jz> thirdCache;
	/// <summary>
	/// URLs with a request in flight: RequestCategories adds them and HandleLookupResponse removes
	/// them, so a second request for the same URL is dropped until the reply arrives. The key is
	/// the bare URL, so page, domain and subdomain lookups of the same string share one entry.
	/// </summary>
	private ConcurrentDictionary<string, bool> pendingLookups;
	private List<string> servers;
	private static CategoryLookup instance;
	private static string clientId;
	/// <summary>
	/// Position in servers used for the next request; NextServer moves it forward, and
	/// RequestCategories sets it back to 0 once serverResetTime has passed.
	/// </summary>
	private int serverIndex;
	private System.DateTime serverResetTime;
	
	private CategoryLookup()
	{
		pendingLookups = new ConcurrentDictionary<string, bool>();
		List<string> list = new List<string>();
		this.servers = list;
		list.Add("server1.categories.example");
		this.servers.Add("server2.categories.example");
		this.servers.Add("server3.categories.example");
		foreach (var current in this.servers)
		{
			// Raises the per-host connection limit for each lookup server so that many
			// asynchronous lookups can run at once instead of queuing behind the default limit.
			ServicePointManager.FindServicePoint(new Uri("http://" + current)).ConnectionLimit = 150;
		}
		serverIndex = 0;
	}
	
	/// <summary>
	/// Must run before instance is read; RequestCategories calls it first, while
	/// HandleLookupResponse, SaveCaches and NextServer read instance directly.
	/// </summary>
	public static void EnsureInstance()
	{
		if (CategoryLookup.instance == null)
		{
			CategoryLookup.instance = new CategoryLookup();
			clientId = "YOUR_CLIENT_ID";
		}
	}
	
	public static string BuildLookupUrl(string url, string version, string server)
	{
		string b = "YOUR_CLIENT_ID";
		// The URL travels as one Base64 query value built from its UTF-8 bytes, so "a.b" is sent
		// as "YS5i".
		var urlBase64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(url));
		return "http://" + server +  "/url.php?version=" + version + "&guid=" + b + "&id=" + CategoryLookup.clientId + "&url64="+urlBase64;
	}

	public static void RequestCategories(string url, Wellavio.catLookupType lookupType, int attempts, int delay, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool wait, Wellavio.Session session)
	{
		try {
			CategoryLookup.EnsureInstance();
			
			// After a failover the index stays away from 0 until serverResetTime passes; the first
			// request after that goes back to the first server.
			if (CategoryLookup.instance.serverIndex > 0) {
				DateTime now = System.DateTime.Now;
				if (CategoryLookup.instance.serverResetTime < now)
				{
					CategoryLookup.instance.serverIndex = 0;
				}
			}
	
			string server;
			
			// Version token sent with the request: "w4" for a page, "w2" for a domain, "w6" for a
			// subdomain, with "1" appended when wait is set, so a domain lookup with wait sends
			// "w21".
			string wdt1s = "w4";
			string catkey = "pageCAT:";
			
			if (lookupType == Wellavio.catLookupType.DOMAIN)
			{
				wdt1s = "w2";
				// A full URL is cut down to its host so the stored key matches the "domainCAT:"
				// key that LoadCategories builds with GetHost; a value without "://" is taken as a
				// host already.
				url = url.Contains("://") ? CategoryLookup.GetHost(url) : url;
				catkey = "domainCAT:";
			}
			else if (lookupType == Wellavio.catLookupType.SUBDOMAIN)
			{
				wdt1s = "w6";
				catkey = "subdomainCAT:";
			}
			
			// An answer already stored under the key means the categories are known, so no request
			// goes out.
			if (eval_w9.eval_b(catkey + url) != null)
			{
				return;
			}
			else
			{
				if (wait) {
					wdt1s = wdt1s +"1";
				}
				server = CategoryLookup.instance.servers[CategoryLookup.instance.serverIndex];
				
				try {
					// The URL is marked pending before sending, so later callers for the same URL
					// return at once instead of sending again.
					if (!CategoryLookup.instance.pendingLookups.ContainsKey(url)) {
						CategoryLookup.instance.pendingLookups.TryAdd(url, true);
						
						CategoryLookup.SendLookupRequest(CategoryLookup.BuildLookupUrl(url, wdt1s, server), url, lookupType, attempts, delay, wait, session);
					} else {
						return;
					}				
				} catch (Exception ex) {
					Wellavio.StoredLog.a("003a", "Exception: $0", Wellavio.StoredLog.eval_lu.eval_cm, session.SessionID, true, -1, ex.ToString());
				}
			}
		} catch (Exception ex) {
			Wellavio.StoredLog.a("003b", "Exception: $0", Wellavio.StoredLog.eval_lu.eval_cm, session.SessionID, true, -1, ex.Message);
		}
	}

	/// <summary>
	/// Polls the store up to 12 times and labels each answer found, so a domain answer "3,7" alone
	/// gives "  D:  3,7". Within a pass it sleeps 5 ms only when nothing has been found yet. It
	/// returns "" when nothing appears, and it returns whatever text was gathered so far when an
	/// exception is thrown, for example when GetHost rejects a URL that is not absolute.
	/// </summary>
	public static string DescribeCategories(string url, Wellavio.Session session)
	{
		string str1;
		string str2 = "";

		try
		{
			bool flag = false;
			int num1 = 0;
			while (num1 < 12 && !flag)
			{
				str1 = eval_w9.eval_b("domainCAT:" + CategoryLookup.GetHost(url));
				if (str1 != null)
				{
					str2 = str2 + "  D:  " + str1;
					flag = true;
				}
				str1 = eval_w9.eval_b("pageCAT:" + url);
				if (str1 != null)
				{
					str2 = str2 + "  P:  " + str1;
					flag = true;
				}
				str1 = eval_w9.eval_b("subdomainCAT:" + url);
				if (str1 != null)
				{
					str2 = str2 + "  S:  " + str1;
					flag = true;
				}
				else if (!flag)
				{
					Wellavio.StoredLog.a("0046", "Sleeping: $0", Wellavio.StoredLog.eval_lu.eval_ch, -1, true, -1, CategoryLookup.GetHost(url));
					Thread.Sleep(5);
				}
				num1++;
			}
		}
		catch (Exception ex)
		{
			Wellavio.StoredLog.a("0047", "Exception: $0", Wellavio.StoredLog.eval_lu.eval_ch, -1, true, -1, ex.Message);
		}
		return str2;
	}
	

	/// <summary>
	/// The first answer found replaces session.categorization, checking domain, then page, then
	/// subdomain. Later answers in the same pass are split on commas, and each number is added with
	/// TryAdd, so a domain answer "3,7" and a page answer "7,9" start from "3,7" and then add 7 and
	/// 9. Without wait, all 12 passes run back to back with no sleep. A non-numeric item makes
	/// Convert.ToInt32 throw, and that ends the merge through the outer catch.
	/// </summary>
	public static void LoadCategories(string url, Wellavio.Session session, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool wait)
	{
		try
		{
			string str;
			bool flag1 = false;
			bool flag2 = true;
			Wellavio.StoredLog.a("0048", "Looking up cats for: $0", Wellavio.StoredLog.eval_lu.eval_ch, -1, true, -1, url);
			int num1 = 0;
			while (num1 < 12 && !flag1)
			{
				str = eval_w9.eval_b("domainCAT:" + CategoryLookup.GetHost(url));
				if (str != null)
				{
					session.categorization = new Wellavio.Categorization(str);
					flag2 = false;
					flag1 = true;
				}
				str = eval_w9.eval_b("pageCAT:" + url);
				if (str != null)
				{
					if (flag2)
					{
						session.categorization = new Wellavio.Categorization(str);
						flag2 = false;
					}
					else
					{
						string[] strArray1 = str.Split(new char[1] { ',' });
						int num2 = 0;
						while (num2 < strArray1.Length)
						{
							int num3 = System.Convert.ToInt32(strArray1[num2]);
							session.categorization.TryAdd(num3);
							num2++;
						}
					}
					flag1 = true;
				}
				str = eval_w9.eval_b("subdomainCAT:" + url);
				if (str != null)
				{
					if (flag2)
					{
						session.categorization = new Wellavio.Categorization(str);
						flag2 = false;
					}
					else
					{
						string[] strArray2 = str.Split(new char[1] { ',' });
						int num4 = 0;
						while (num4 < strArray2.Length)
						{
							int num5 = System.Convert.ToInt32(strArray2[num4]);
							session.categorization.TryAdd(num5);
							num4++;
						}
					}
					flag1 = true;
				}
				else if (!flag1 && wait)
				{
					Wellavio.StoredLog.a("0049", "Sleeping: $0", Wellavio.StoredLog.eval_lu.eval_ch, -1, true, -1, url);
					Thread.Sleep(5);
				}
				num1++;
			}
		}
		catch (Exception ex)
		{
			Wellavio.StoredLog.a("004a", "Exception: $0", Wellavio.StoredLog.eval_lu.eval_ch, -1, true, -1, ex.Message);
		}
	}

	/// <summary>
	/// RequestState carries everything the eval_rg callbacks need to handle or retry the lookup.
	/// The request bypasses any proxy. eval_rg.eval_a is registered on the response's wait handle
	/// with executeOnlyOnce set, so it runs once, either when the response completes or after 5000
	/// ms.
	/// </summary>
	public static void SendLookupRequest(string requestUrl, string urlToClassify, Wellavio.catLookupType lookupType, int attempts, int delay, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool wait, Wellavio.Session session)
	{
		HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(requestUrl);
		request.Proxy = null;
		Wellavio.RequestState state = new Wellavio.RequestState();
		state.request = request;
		state.attempts = attempts;
		state.delay = delay;
		state.urlToClassify = urlToClassify;
		state.domain = lookupType;
		state.sess = session;
		System.Threading.ThreadPool.RegisterWaitForSingleObject(request.BeginGetResponse(new AsyncCallback(eval_rg.eval_b), state).AsyncWaitHandle, new System.Threading.WaitOrTimerCallback(eval_rg.eval_a), state, 5000, true);
	}

	static CategoryLookup()
	{
	}
	
	/// <summary>
	/// Throws UriFormatException for strings that are not absolute URIs; every caller here catches
	/// it.
	/// </summary>
	public static string GetHost(string url)
	{
		return new Uri(url).Host;
	}

	/// <summary>
	/// The reply is "~"-separated: the first token is a status code, and the second, when present,
	/// is the category text stored under the prefixed key. Its lifetime is 300, except that a
	/// domain reply with status "FM" gets 14400*90 = 1296000, in whatever unit eval_w9.eval_a
	/// takes. Any lookup type other than SUBDOMAIN or PAGE is stored under "domainCAT:".
	/// </summary>
	public static void HandleLookupResponse(string response, int attempts, int delay, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool wait, Wellavio.catLookupType lookupType, string url, Wellavio.Session session)
	{
	try
		{
		string str1, str2;
		
		string[] p = response.Split(new char[1] { '~' });
		int count = p.Length;
		
		if (count > 0) {
			str1 = p[0];
			
			if (count > 1) {
				string context = p[1];
				int ttl = 300;
				
				if (lookupType == Wellavio.catLookupType.DOMAIN && str1.Equals("FM")) {
					ttl = 14400*90;
				}
				
				str2 = "domainCAT:";
				if (lookupType == Wellavio.catLookupType.SUBDOMAIN) {
					str2 = "subdomainCAT:";
				} else if (lookupType == Wellavio.catLookupType.PAGE) {
					str2 = "pageCAT:";
				}
				eval_w9.eval_a(str2 + url, context, ttl);
			}
			
			// The pending mark is removed only after the answer is stored, so a caller that finds
			// no mark also finds the answer. This happens whatever the status, which lets the "CL"
			// retry below pass RequestCategories' pending check.
			if (CategoryLookup.instance.pendingLookups.ContainsKey(url)) {
				bool ignoredBool;
				CategoryLookup.instance.pendingLookups.TryRemove(url, out ignoredBool);
			}
			
			// Status "CL" retries with one attempt fewer, so a first call with attempts 3 sends at
			// most two further requests.
			if (str1.Equals("CL") && attempts > 1) {
				CategoryLookup.RequestCategories(url, lookupType, attempts - 1, delay, wait, session);
			}
			
			if (str1.Equals("BU") || str1.Equals("NF")) {
				Wellavio.StoredLog.a("0040", "Exception Error With URL : $0", Wellavio.StoredLog.eval_lu.eval_cm, session.SessionID, true, -1, str1);
			}
		} else {
			Wellavio.StoredLog.a("0041", "Exception: $0", Wellavio.StoredLog.eval_lu.eval_cm, session.SessionID, true, -1, "No Tokens");
		}
		} catch (Exception e2) {
			Wellavio.StoredLog.a("0042", "Exception: $0", Wellavio.StoredLog.eval_lu.eval_cm, session.SessionID, true, -1, e2.Message);
		}
	}

	/// <summary>
	/// Hands firstCache and thirdCache to Module1.eval_a, and logs an exception instead of throwing
	/// it.
	/// </summary>
	public static void SaveCaches()
	{
		try
		{
			Module1.eval_a(CategoryLookup.instance.firstCache);
			Module1.eval_a(CategoryLookup.instance.thirdCache);
		}
		catch (Exception ex)
		{
			Wellavio.StoredLog.a("0045", "Exception: $0", Wellavio.StoredLog.eval_lu.eval_ch, -1, true, -1, ex.Message);
		}
	}

	/// <summary>
	/// Steps to the next server and wraps to 0 after the last. Only a move away from index 0 sets
	/// the reset time, to 11 minutes from now. With three servers, 0→1 sets the deadline, and 1→2
	/// and 2→0 leave it unchanged.
	/// </summary>
	public static void NextServer()
	{
		try {
			if (CategoryLookup.instance.serverIndex == 0) {
				System.DateTime dt = System.DateTime.Now;
				CategoryLookup.instance.serverResetTime = dt.AddMinutes(11);
			}
			
			CategoryLookup.instance.serverIndex++;
			
			if (CategoryLookup.instance.serverIndex >= CategoryLookup.instance.servers.Count)
			{
				CategoryLookup.instance.serverIndex = 0;
			}
		}
		catch (Exception ex)
		{
			Wellavio.StoredLog.a("004b", "Exception: $0", Wellavio.StoredLog.eval_lu.eval_ch, -1, true, -1, ex.Message);
		}
	}
}
