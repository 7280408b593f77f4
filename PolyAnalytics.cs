/*
 * Sends analytics records to a fixed server. On Awake it becomes the static instance and, if the
 * Android app ID is set, posts a session record with device details; RecordEvent and
 * RecordGamePlayed post smaller records. Each record is a dictionary serialized to JSON, passed
 * through Pack (base64, then rot), and posted as form field "d" by a coroutine. Every send is
 * skipped when Unity reports no network reachability. A device ID and a launch counter persist in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;

public class PolyAnalytics : MonoBehaviour
{
	public static PolyAnalytics inst=null;
	
	public string AppID_Android;
	public string AppID_IOS;
	public int AppVer_Android;
	public int AppVer_IOS;
	
	public readonly string SDKVer = "101";
	public readonly string Client = "Unity";
	public readonly string SERVER_URL = "http://cloud.appmaker.example/pga";	
	
	/// <summary>
	/// AppVer and AppID read only the Android fields on every platform, as OSName returns "Android"
	/// on every platform.
	/// </summary>
	public int AppVer{get{return AppVer_Android;}}
	public string AppID {get {return AppID_Android;}}
	public bool isConnectionAvailable{get{return Application.internetReachability!=NetworkReachability.NotReachable;}}
	
	//Device
	public string dID
	{
		get
		{
            // Reading this property can write: an empty or shorter-than-10 stored value is
            // replaced by a new GUID, whose 36-character string is then kept across launches.
            string id = PlayerPrefs.GetString("PGA_dID", string.Empty);
			 if(string.IsNullOrEmpty(id))
			 {
				id = Guid.NewGuid().ToString();
				 PlayerPrefs.SetString("PGA_dID",id);				
			 }
			 else
			 if (id.Length<10)
			 {
				id = Guid.NewGuid().ToString();
				 PlayerPrefs.SetString("PGA_dID",id);				 
			 }
			return id;
		}
	}
	
	public int AppLaunch
	{
		get
		{
            // Each read increments and stores the counter, so the first read ever returns 1 and
            // every extra read counts as another launch; GetData reads it once per session post.
            int count = PlayerPrefs.GetInt("PGA_AppLaunch", 0);
			count++;
			PlayerPrefs.SetInt("PGA_AppLaunch",count);
			return count;
		}
	}
	
	public string Device{get{return SystemInfo.deviceModel;}}
	public string OSName{get{return  "Android";}}
	public string OSVer{get{return SystemInfo.operatingSystem;}}
	public string Carrier{get{return string.Empty;}}
	public string Locale{get{return Application.systemLanguage.ToString(); }}
	public string Resolution{get{return string.Format("{0}x{1}",Screen.width,Screen.height);}}

	void Awake()
	{
		inst = this;
		Init ();
	}

	public void Init()
	{
		// With no AppID, an error is logged and no session is posted.
		if (string.IsNullOrEmpty(AppID)){
			Debug.LogError("PolyAnalytics: AppID is not assigned!!!");
			return;
		}
		StartSession();
	}
	
	public void StartSession()
	{
		if (isConnectionAvailable)
		{
			string data = GetData();
			// GetURL appends the path after a slash; sessions use "r", events "e" and played games
			// "s".
			string url = GetURL("r");
	        HttpPost(data,url);			
		}
	}
	
	public void RecordEvent(string EventName, string value)
	{
		if (isConnectionAvailable)
		{
			Dictionary<string,object>objData = new Dictionary<string, object>();
			objData.Add("_appid",AppID);
			objData.Add("_did",dID);
			objData.Add("EventName",EventName);
			objData.Add("EventValue",value);
			
			string data = Json.Serialize(objData);
			data = Pack(data);
			objData.Clear();
			objData=null;
			
			string url = GetURL("e");
	        HttpPost(data,url);	
		}		
	}
		
	public void RecordGamePlayed(int score=0)
	{
		if (isConnectionAvailable)
		{
			Dictionary<string,object>objData = new Dictionary<string, object>();
			objData.Add("_appid",AppID);
			objData.Add("_did",dID);
			objData.Add("score",score.ToString());
			objData.Add("platform",OSName);
			
			string data = Json.Serialize(objData);
			data = Pack(data);
			objData.Clear();
			objData=null;
			
			string url = GetURL("s");
	        HttpPost(data,url);	
		}	
	}
		
	public string GetURL(string path)
	{
		return string.Format("{0}/{1}",SERVER_URL,path);	
	}
	
	public string GetData()
	{
		Dictionary<string,string>objData = new Dictionary<string, string>();
		
			objData.Add("_appid",AppID);
			objData.Add("_did",dID);
			objData.Add("_app_launch",AppLaunch.ToString());
			objData.Add("_device",Device);
			objData.Add("_os",OSName);
			objData.Add("_os_version",OSVer);
			objData.Add("_carrier",Carrier);
			objData.Add("_resolution",Resolution);
			objData.Add("_locale",Locale);
			objData.Add("_timezone",string.Empty);
			objData.Add("_version",AppVer.ToString());
			
		string _data = Json.Serialize(objData);
		_data = Pack(_data);
		objData.Clear();
		objData=null;
		return _data;
	}

	public void HttpPost(string data, string url)
	{
		StartCoroutine(_httppost(data,url));
	}
	IEnumerator _httppost(string jData, string url)	
	{
		WWWForm form = new WWWForm();
		// The form's headers, with the added User-Agent, are copied into the string dictionary
		// that the WWW constructor takes.
		Hashtable headers = form.headers;
		headers.Add("User-Agent", "PWSClient");
		
		Dictionary<string,string>dic = new Dictionary<string, string>();
		foreach(object key in headers.Keys)
		{
			dic.Add(key.ToString(),headers[key].ToString());
		}
		form.AddField("d",jData);
		
		byte[] rawData = form.data;
		WWW www = new UnityEngine.WWW(url,rawData,dic);
		// Waits for the request to finish; the response and any error are not read before the
		// request is disposed.
		yield return www;
		www.Dispose();
		www=null;
	}
	
	public static string UnPack(string s)
	{
		// Steps run in the opposite order to Pack; this works because rot applied twice gives back
		// the input.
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
		// Only ASCII letters are shifted; digits and the base64 characters "+", "/" and "=" are
		// copied unchanged.
		System.Text.RegularExpressions.Regex letters = new System.Text.RegularExpressions.Regex("[A-Za-z]");
		foreach (char c in input)
		{
			if (letters.IsMatch(c.ToString()))
			{
				// Clearing bit 32 maps lowercase onto uppercase codes, subtracting 52 and taking
				// mod 26 yields the position 13 letters on, and adding back bit 32 restores the
				// case: 'A' (65) gives 13 and 'N'; 'n' (110) gives 0 plus 32 and 'a'.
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
		// Convert.FromBase64String throws FormatException on input that is not valid base64.
		return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(s));
	}	
	public static string base64_encode(string s)
	{
		return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(s));
	}	
}
