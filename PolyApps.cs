/*
 * Fetches a JSON list of other apps on Start, keeps the entries offered on the current platform
 * whose ID differs from this app's own, and downloads icons missing from the PGTextureExt cache.
 * bdcount counts icons queued over the object's life and sets the badge number; downcnt counts
 * downloads still pending in the current parse, and PolyAppsNewsController.Check runs when it
 * returns to zero or when nothing was queued. A failed request or an unexpected response hides the
 * badge through DisableMessage.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

public class PolyApps : MonoBehaviour
{
	public static PolyApps inst = null;
	
	readonly string url = "http://cloud.appmaker.example/polyapps";
	readonly string urlImgs = "http://cloud.imagehost.example/imgs/{0}.png";
	
	public List<PolyAppsItem> PolyAppList = new List<PolyAppsItem>();
    [HideInInspector] public int bdcount = 0;
    int downcnt = 0;

	void Awake()
	{
		inst = this;
	}
    void OnDestroy()
    {
        inst = null;
    }
	
	
    public bool isConnectionAvailable { get { return Application.internetReachability != NetworkReachability.NotReachable; } }
	
	public void Start()
	{
		if (isConnectionAvailable)
			DownloadPolyApps();		
	}
	
	void DownloadPolyApps()
	{
		GetApps(url,OnSuccess: (raw)=>
		          {
					// Only text starting exactly "[{" is parsed; an empty array "[]", leading
					// whitespace or an error page goes to DisableMessage.
					if (raw.StartsWith("[{"))
					{
						ParseJSON(raw);
					}						
					else
					{
                        PolyAppsNewsController.inst.DisableMessage();
					}						
				}, OnError : (er)=>
				{
                    PolyAppsNewsController.inst.DisableMessage();
				});
	}
		
	void ParseJSON(string raw)
	{
        downcnt = 0;
		List<object> objList = (List<object>)Json.Deserialize(raw);
		if (objList.Count>0)
		{
			for(int i=0;i<objList.Count;i++)
			{
				Dictionary<string,object>objData=(Dictionary<string,object>)objList[i];
				
				string PolyID_iOS = objData["PolyID_iOS"].ToString();
				string PolyID_Android = objData["PolyID_Android"].ToString();
				// Platform flags arrive as strings, and only "1" counts as true.
				bool isIOS = (objData["iOS"].ToString()=="1")?true:false;
				bool isAndroid = (objData["Android"].ToString()=="1")?true:false;
			
				// The OS X editor matches both checks, so there an entry must be flagged for iOS
				// and Android to stay.
				if (((Application.platform==RuntimePlatform.IPhonePlayer) || (Application.platform==RuntimePlatform.OSXEditor)) && (isIOS==false)) continue;
				if (((Application.platform==RuntimePlatform.Android) || (Application.platform==RuntimePlatform.OSXEditor)) && (isAndroid==false)) continue;
				
				// Keeps the entry when its ID for the current platform differs from this app's ID
				// in PolyAnalytics, so the app never lists itself; on platforms other than iPhone,
				// Android and the OS X editor no entry passes.
				if ((((Application.platform==RuntimePlatform.IPhonePlayer) || (Application.platform==RuntimePlatform.OSXEditor)) && (PolyID_iOS!=PolyAnalytics.inst.AppID_IOS)) || (((Application.platform==RuntimePlatform.Android) || (Application.platform==RuntimePlatform.OSXEditor)) && (PolyID_Android!=PolyAnalytics.inst.AppID_Android)))
				{
				
					PolyAppsItem item = new PolyAppsItem();
							item.PolyID_iOS = PolyID_iOS;
                            item.PolyID_Android = PolyID_Android;
							item.AppName = objData["AppName"].ToString();
							item.iOS = (objData["iOS"].ToString()=="1")?true:false;
							item.Android = (objData["Android"].ToString()=="1")?true:false;
							item.IconURL = objData["IconURL"].ToString();
							item.iOSAppID = objData["iOSAppID"].ToString();
							// A JSON null bundle ID becomes an empty string.
							item.AndroidBundID =(objData["AndroidBundID"]==null)?string.Empty: objData["AndroidBundID"].ToString();
							item.OrderID = Convert.ToInt32(objData["OrderID"]);
    		                // A date not in exactly "yyyy-MM-dd HH:mm:ss" makes ParseExact throw
    		                // FormatException.
    		                item.LastUpdate = DateTime.ParseExact(objData["LastUpdate"].ToString(),"yyyy-MM-dd HH:mm:ss",CultureInfo.InvariantCulture);
							PolyAppList.Add(item);
					
					// Both counters rise for every queued download; _downloadtexture lowers only
					// downcnt.
					if (!PGTextureExt.isTextureCached(item.IconURL))
                    {
                        bdcount++;
                        downcnt++;
						DownloadTexture(GetTextureURL(item.IconURL),item.IconURL);
                    }

				}
			}
            // With nothing queued, the badge is updated at once; otherwise the last finished
            // download calls Check.
            if (downcnt == 0)
                PolyAppsNewsController.inst.Check();
			Debug.Log("Total apps:"+PolyAppList.Count);
		}else	       
        PolyAppsNewsController.inst.Check();
	}
	
	/// <summary>
	/// Fills the icon key into the image URL template, so key "abc" becomes ".../imgs/abc.png".
	/// </summary>
	public string GetTextureURL(string iconURL)
	{
		return string.Format(urlImgs,iconURL);
	}
    public void GetApps(string url, Action<string> OnSuccess, Action<string> OnError)
	{
		StartCoroutine(_httpgetraw(url,OnSuccess,OnError));
    }
    IEnumerator _httpgetraw(string url, Action<string> OnSuccess, Action<string> OnError)
    {
        WWW www = new WWW(url);
        yield return www;
        // The finally block disposes the request even if a callback throws.
        try
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                if (OnError != null)
                    OnError(www.error);
            }
            else
            {
                if (OnSuccess != null)
                    OnSuccess(www.text);
            }
        }
        finally
        {
            www.Dispose();
            www = null;
        }
    }
	
	public void DownloadTexture(string url, string cacheKey)
	{
		// When offline no coroutine starts, so that download never lowers downcnt.
		if (isConnectionAvailable)
			StartCoroutine(_downloadtexture(url,cacheKey));		
	}
	IEnumerator _downloadtexture(string url, string cacheKey)
	{
		WWW www = new WWW(url);
		yield return www;
		// Only a successful, non-null texture is cached, but downcnt drops either way, so a failed
		// download still counts as finished.
		if ((string.IsNullOrEmpty(www.error))&&(www.texture!=null))
		{
			www.texture.Cache(cacheKey);
		}
        downcnt--;
        if (downcnt == 0)
            PolyAppsNewsController.inst.Check();
		www.Dispose();
		www=null;
	}
	
	/// <summary>
	/// Same Pack/UnPack transform as in PolyAnalytics: base64 plus the self-inverse 13-letter
	/// shift.
	/// </summary>
	public static string UnPack(string s)
	{
		s = rot(s);
		s = base64_decode(s);
		return s;
	}
	public static string Pack(string s)
	{
		s = base64_encode(s);
		s = rot(s);
		return s;
	}
	public static string rot(string input)
	{
		System.Text.StringBuilder output = new System.Text.StringBuilder();
		Regex letters = new Regex("[A-Za-z]");
		
		foreach (char c in input)
		{
			if (letters.IsMatch(c.ToString()))
			{
				int cIndex = ((c & ~32) - 52) % 26 + (c & 32);
				output.Append((char)(cIndex + 'A'));
			}
			else
			{
				output.Append(c);
			}
		}
		return output.ToString();
	}
	public static string base64_decode(string s)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(s));
	}
	public static string base64_encode(string s)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
	}
}

/// <summary>
/// One parsed list entry; iOS and Android hold the "1" flags as booleans, and IconURL is the icon
/// key used for both the image URL and the cache file name.
/// </summary>
public class PolyAppsItem
{
	public string PolyID_iOS;
    public string PolyID_Android;
	public string AppName;
	public bool iOS;
	public bool Android;
	public string IconURL;
	public string iOSAppID;
	public string AndroidBundID;
	public int OrderID;
	public DateTime LastUpdate;
}
