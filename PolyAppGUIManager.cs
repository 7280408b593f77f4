/*
 * Builds a vertical list of app icon buttons from PolyApps' list and shows it in a window. For
 * each app whose icon is cached, it loads the PNG, instantiates the button prefab, adds a sprite
 * child and wires a click that opens the store page; an uncached icon starts a download instead.
 * Open marks the apps as viewed before building.
 */
using UnityEngine;


public class PolyAppGUIManager : MonoBehaviour	
{
public static PolyAppGUIManager inst = null;
	
	public Transform container;
	public tk2dUIScrollableArea scroll;
	public GameObject pfPrefab;
	
	public GameObject window;
	bool GUICreated = false;
	
	
	void Awake()
	{
		inst = this;
	}
	void OnDestroy()
	{
		inst = null;
	}
	
	public void UpdateList	()
	{
		// GUICreated is set inside the per-app callback, so an empty app list leaves it false, the
		// container inactive, and the next Open tries again.
		if (GUICreated==true) return;
		
		// The first row sits at -3.24 and each cached icon moves the next 4.2 lower; three cached
		// icons end at y = -15.84, giving a content length of 15.84.
		float y = -3.24f;
		float yStep = -4.2f;
		
		container.PGDestroyAllChilds();
		container.gameObject.SetActive(false);
		PolyApps.inst.PolyAppList.PGEach(app=>{
			if (PGTextureExt.isTextureCached(app.IconURL))
			{
				// Same file name CachePath produces, combined directly with the data folder.
				byte[] imageData = System.IO.File.ReadAllBytes(System.IO.Path.Combine(Application.persistentDataPath, app.IconURL + ".png"));
				// LoadImage replaces the 2x2 placeholder size with the image's own size.
				Texture2D tex = new Texture2D(2, 2, TextureFormat.ETC2_RGBA8, false);
				tex.LoadImage(imageData);
								
				GameObject gPrefab = (GameObject)Instantiate(pfPrefab);
				tk2dUIItem tk2DButton = gPrefab.GetComponent<tk2dUIItem>();	
				
				tk2DButton.OnClick+= ()=>{
						string url = string.Empty;
						// On platforms other than Android and iPhone the URL stays empty when
						// passed to OpenURL.
						if (Application.platform == RuntimePlatform.Android)
							url="https://play.google.com/store/apps/details?id="+app.AndroidBundID; else
						if (Application.platform==RuntimePlatform.IPhonePlayer)
							url="https://itunes.apple.com/app/id"+app.iOSAppID;							
					
						Application.OpenURL(url);
				};
				
				gPrefab.transform.parent = container;
				gPrefab.transform.PGSetLocalPos(new Vector3(0,y,0.03f));
				Transform t = AddSprite(gPrefab.transform,tex,app.AppName);
				t.PGSetLocalPos(Vector3.zero);
				t.PGResetScale();
				y+= yStep;
			}else
			{
				PolyApps.inst.DownloadTexture(PolyApps.inst.GetTextureURL(app.IconURL),app.IconURL);
			}

			
			scroll.ContentLength = Mathf.Abs(y) ;					
			// Clamped so a short list is never shorter than the visible area.
			if (scroll.ContentLength < scroll.VisibleAreaLength)
				scroll.ContentLength = scroll.VisibleAreaLength;

			container.gameObject.SetActive(true);
			GUICreated=true;
		});	
	}
			
	public Transform AddSprite(Transform parent, Texture2D tex, string appname)
	{
		Sprite sprite = Sprite.Create(tex, new Rect(0,0,tex.width,tex.height),  new Vector2(0.5f, 0.5f), 100);
		GameObject gObj = new GameObject("PolyApp_"+appname, typeof(SpriteRenderer));
		SpriteRenderer spriteRenderer = gObj.GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = sprite;
		
		gObj.transform.parent = parent;
		return gObj.transform;
	}
	
	public void Open()
	{
		PolyAppsNewsController.inst.AppsViewed();
		UpdateList();
		window.SetActive(true);
	}
	
	public void CloseWindow()
	{
		scroll.Value=0;
		window.SetActive(false);
	}
}
