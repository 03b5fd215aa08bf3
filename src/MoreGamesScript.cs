/*
 * Shows a more-games screen built from a downloaded plist. OpenMoreGames activates the screen and
 * runs the LoadMoreGames coroutine. The coroutine anchors the panels for portrait or landscape and
 * checks reachability. It then fetches the list and downloads each entry's image in turn, making
 * each one a clickable UI image stored in the static moreGames list. Entries are stacked in equal
 * slices, and they are revealed only if GlobalsScript.moreGamesOpen is still set. CloseMoreGames
 * hides the screen, destroys the entries and clears that flag. The coroutine re-checks the flag at
 * its end, so entries built after a close are destroyed too.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class MoreGamesScript : MonoBehaviour {
	
	// special variables
	static XmlDocument xmlDoc = null;
    static TextAsset textXml = null;
   	/// <summary>
   	/// The plist's root dict; its children alternate between key elements and value elements.
   	/// </summary>
   	static XmlNode dictNode;
	
	//scene stuff
	GameObject moreGamesScreen;
	GameObject moreGamesHolder;
	/// <summary>
	/// Parent transform that the created entries are added to.
	/// </summary>
	GameObject moreGamesHolderContent;
	GameObject moreGamesBackground;
	GameObject moreGamesBackgroundBar;
	GameObject moreGamesBackButton;
	GameObject moreGamesText;
	GameObject moreGamesLogo;
	GameObject moreGamesStatus;
	/// <summary>
	/// Swapped into the status image while loading or after a failure.
	/// </summary>
	public Sprite moregames_loading_Sprite;
	public Sprite moregames_error_Sprite;
	GameObject moreGamesScrollbar;
	
	/// <summary>
	/// Entry objects built by the last load; static, and reset to a new list in Start.
	/// </summary>
	public static ArrayList moreGames;
	/// <summary>
	/// Selects which anchor layout LoadMoreGames applies.
	/// </summary>
	public bool isPortrait;
	bool moreGamesBackThisClick;


	// Use this for initialization
	void Start () {
		
		moreGamesBackThisClick = false;
		
		moreGamesScreen = GameObject.Find("MoreGamesScreen");
		moreGamesHolder = GameObject.Find("MoreGamesHolder");
		moreGamesHolderContent = GameObject.Find("MoreGamesHolderContent");
		moreGamesBackground = GameObject.Find("moreGamesBackground");
		moreGamesBackgroundBar = GameObject.Find("moreGamesBackgroundBar");
		moreGamesStatus = GameObject.Find("moreGamesStatus");
		moreGamesBackButton = GameObject.Find("moreGamesBackButton");
		moreGamesText = GameObject.Find("moreGamesText");
		moreGamesLogo = GameObject.Find("moreGamesLogo");
		
		moreGamesScrollbar = moreGamesHolder.transform.Find("Scrollbar").gameObject;
		
		moreGames = new ArrayList();
		
		
		// Everything is found before the screen is hidden, because GameObject.Find skips inactive
		// objects.
		GlobalsScript.moreGamesOpen = false;
		moreGamesScreen.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void CloseMoreGames(){
		GlobalsScript.canButtonDown = false;
		// Moved to y 2000 as well as deactivated; LoadMoreGames recentres it on the camera.
		moreGamesScreen.transform.position = new Vector3(0,2000,0);
		moreGamesScreen.SetActive(false);
		GlobalsScript.moreGamesOpen = false;
		
		//clear out all the more games games
		foreach(GameObject moreGame in moreGames){
			Destroy(moreGame);
		}
		moreGames.Clear();
		moreGamesBackThisClick = true;
	}
	
	public void OpenMoreGames(){
		
		moreGamesScreen.SetActive(true);
		StartCoroutine(LoadMoreGames());
	}
	
	public IEnumerator LoadMoreGames(){
		GlobalsScript.moreGamesOpen = true;
		
		
		moreGamesStatus.SetActive(true);
		moreGamesStatus.GetComponent<UnityEngine.UI.Image>().sprite = moregames_loading_Sprite;
		
		
		//THIS IS WHERE YOU CHANGE THE UPPER PERCENTS
		if(isPortrait){
			moreGamesBackgroundBar.GetComponent<RectTransform>().anchorMin = new Vector2(0,0);
			moreGamesBackgroundBar.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0.3f);
			
			moreGamesBackground.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.3f);
			moreGamesBackground.GetComponent<RectTransform>().anchorMax = new Vector2(1,1);
			
			
			moreGamesHolder.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.3f);
			moreGamesHolder.GetComponent<RectTransform>().anchorMax = new Vector2(1,1);
			
			moreGamesBackButton.GetComponent<RectTransform>().anchorMin = new Vector2(0.75f, 0.1f);
			moreGamesBackButton.GetComponent<RectTransform>().anchorMax = new Vector2(0.95f,0.35f);
			
			moreGamesLogo.GetComponent<RectTransform>().anchorMin = new Vector2(0.1f, 0.6f);
			moreGamesLogo.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f,0.95f);
			
			moreGamesText.GetComponent<RectTransform>().anchorMin = new Vector2(0.7f, 0.5f);
			moreGamesText.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0.85f);
		}else{
			moreGamesBackgroundBar.GetComponent<RectTransform>().anchorMin = new Vector2(0,0);
			moreGamesBackgroundBar.GetComponent<RectTransform>().anchorMax = new Vector2(0.3f, 1);
			
			moreGamesBackground.GetComponent<RectTransform>().anchorMin = new Vector2(0.3f, 0);
			moreGamesBackground.GetComponent<RectTransform>().anchorMax = new Vector2(1,1);
			
			
			moreGamesHolder.GetComponent<RectTransform>().anchorMin = new Vector2(0.3f, 0);
			moreGamesHolder.GetComponent<RectTransform>().anchorMax = new Vector2(1,1);
			
			moreGamesBackButton.GetComponent<RectTransform>().anchorMin = new Vector2(0.25f, 0.1f);
			moreGamesBackButton.GetComponent<RectTransform>().anchorMax = new Vector2(0.65f, 0.25f);
			
			moreGamesLogo.GetComponent<RectTransform>().anchorMin = new Vector2(0.1f, 0.7f);
			moreGamesLogo.GetComponent<RectTransform>().anchorMax = new Vector2(0.9f,1f);
			
			moreGamesText.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0.40f);
			moreGamesText.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0.65f);
		}
		
		
		// Centred on the camera at z −2.
		moreGamesScreen.transform.position = new Vector3(Camera.main.transform.position.x,Camera.main.transform.position.y,-2);
		moreGamesScreen.SetActive(true);
		
		Debug.Log(Application.internetReachability);	
		
		// With no network, the error sprite is shown and no request is made.
		if(Application.internetReachability == NetworkReachability.NotReachable){
			//no internet connection
			moreGamesStatus.GetComponent<UnityEngine.UI.Image>().sprite = moregames_error_Sprite;
		}else{
			
			//.. ok load them games!
			WWW moreGamesWWW = new WWW("http://www.studio.example/development/adimages/fartypig_moregames.plist");
			
			// Yielding the WWW object suspends the coroutine until the download finishes.
			yield return moreGamesWWW;
			
	       	if (moreGamesWWW.error == null) {
				
				XmlDocument xmlDoc = new XmlDocument();
				// A null resolver keeps the parser from fetching any external DTD or entity the
				// document references.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(moreGamesWWW.data);
				
				// LastChild is taken as the root element, and its first child as the dict.
				dictNode = xmlDoc.LastChild.FirstChild;
				
				// Each entry is a key and value pair, so counter/2 entries are read, each from the
				// value at odd index i*2+1. For example, 6 children read indices 1, 3 and 5. An
				// odd trailing key is dropped by the integer division.
				int counter = 0;   
				foreach(XmlElement node in dictNode){
					counter++;
				}
				
				for(int i=0; i<counter/2; i++){
					
					// Inside each value, the first child holds the image URL and the second holds
					// the game URL.
					string imageURL = dictNode.ChildNodes.Item(i*2+1).ChildNodes.Item(0).InnerText;
					WWW www = new WWW(imageURL);
					// Images download one after another, each waited on before its entry is built.
					yield return www;
					
					Texture2D newTexture = new Texture2D(512,512,TextureFormat.ARGB32, false);
					// The image's own size replaces the 512×512 placeholder; the sprite is then
					// cut from the lower-left 336×71 pixels with a top-centre pivot.
					www.LoadImageIntoTexture(newTexture);
					
					GameObject moreGamesEntry = new GameObject();
					moreGamesEntry.AddComponent<UnityEngine.UI.Image>();
					moreGamesEntry.transform.parent = moreGamesHolderContent.transform;
					moreGamesEntry.GetComponent<RectTransform>().anchorMin = new Vector2(0,0);
					moreGamesEntry.GetComponent<RectTransform>().anchorMax = new Vector2(1,1);
					
					moreGamesEntry.GetComponent<RectTransform>().pivot = new Vector2(0,1);
					
					moreGamesEntry.GetComponent<UnityEngine.UI.Image>().sprite = Sprite.Create(newTexture, new Rect(0,0,336, 71), new Vector2(0.5f,1.0f));
					// Each image stays hidden until every entry is built and laid out.
					moreGamesEntry.GetComponent<UnityEngine.UI.Image>().enabled = false;
					
					moreGamesEntry.GetComponent<UnityEngine.UI.Image>().preserveAspect = true;
					
					moreGamesEntry.GetComponent<RectTransform>().offsetMin = new Vector2(0,0);
					moreGamesEntry.GetComponent<RectTransform>().offsetMax = new Vector2(0,0);
					moreGamesEntry.GetComponent<RectTransform>().localScale = new Vector3(1,1,0);
					
					moreGamesEntry.AddComponent<MoreGamesEntryScript>();
					moreGamesEntry.GetComponent<MoreGamesEntryScript>().gameURL = dictNode.ChildNodes.Item(i*2+1).ChildNodes.Item(1).InnerText;
					
					moreGamesEntry.AddComponent<UnityEngine.UI.Button>();
					// Clicking the button opens this entry's game URL.
					moreGamesEntry.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(moreGamesEntry.GetComponent<MoreGamesEntryScript>().Clicked);
					
					moreGames.Add(moreGamesEntry);
				}
				
				moreGamesHolder.GetComponent<RectTransform>().offsetMin = new Vector2(0,0);
				moreGamesHolder.GetComponent<RectTransform>().offsetMax = new Vector2(0,0);
				
				// Adds up each sprite's height scaled to full entry width. For example, a sprite
				// 3.36 wide and 0.71 high in an entry 672 wide adds 0.71 × 200 = 142.
				float holderHeight = 0;				
				
				for(int i=0; i<moreGames.Count; i++){
					holderHeight += (moreGames[i] as GameObject).GetComponent<UnityEngine.UI.Image>().sprite.bounds.size.y * ((moreGames[i] as GameObject).GetComponent<RectTransform>().rect.width / (moreGames[i] as GameObject).GetComponent<UnityEngine.UI.Image>().sprite.bounds.size.x);
					Debug.Log("Holder Height: "+holderHeight);
					Debug.Log("Image Height: " + (moreGames[i] as GameObject).GetComponent<UnityEngine.UI.Image>().sprite.bounds.size.y * ((moreGames[i] as GameObject).GetComponent<RectTransform>().rect.width / (moreGames[i] as GameObject).GetComponent<UnityEngine.UI.Image>().sprite.bounds.size.x));
				}
				
				moreGamesHolderContent.GetComponent<RectTransform>().offsetMin = new Vector2(0,-200);
				moreGamesHolderContent.GetComponent<RectTransform>().offsetMax = new Vector2(0,0);
				
				moreGamesHolderContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0,holderHeight);
				
				// Splits the content into equal vertical slices, with the first entry at the top.
				// With 3 entries, the last gets 0 to 0.333 and the first gets 0.667 to 1.
				for(int i=0; i<moreGames.Count; i++){
					//in the case of just 1 more game, it's 0 - 1;
					
					(moreGames[moreGames.Count-1-i] as GameObject).GetComponent<RectTransform>().anchorMin = new Vector2(0,(1.0f/moreGames.Count)*i);
					(moreGames[moreGames.Count-1-i] as GameObject).GetComponent<RectTransform>().anchorMax = new Vector2(1,((1.0f/moreGames.Count)*i) + (1.0f/moreGames.Count));
				}
				
				moreGamesStatus.SetActive(false);
				
				for(int i=0; i<moreGames.Count; i++){
					// Skipped if the screen was closed while images were loading.
					if(GlobalsScript.moreGamesOpen){
						(moreGames[i] as GameObject).GetComponent<UnityEngine.UI.Image>().enabled = true;
					}
				}
				
				// Waits one frame before scrolling to the top (value 1).
				yield return null;
				//for some reason, even 2 seconds after it's spawned, you have to wait to set the scrollbar here.
				moreGamesScrollbar.GetComponent<UnityEngine.UI.Scrollbar>().value = 1;
				
				// Destroys entries that were finished after CloseMoreGames already ran.
				if(GlobalsScript.moreGamesOpen == false){
					foreach(GameObject moreGame in moreGames){
						Destroy(moreGame);
					}
					moreGames.Clear();					
				}
				
	       	}else{
				// On a download error, the error sprite replaces the loading sprite, and the
				// status image stays visible.
				moreGamesStatus.GetComponent<UnityEngine.UI.Image>().sprite = moregames_error_Sprite;
			}
		
		}
	}
}
