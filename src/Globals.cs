/*
 * Holds the game's persistent state in one object that survives scene loads: league and level
 * unlocks, star results, audio settings and asset-download status. Awake keeps a single instance
 * and fills in defaults, then Load replaces them from a binary file. Save writes that file in the
 * same field order, so the two methods must change together. Update and FixedUpdate apply the
 * unlock rules, the volume and an interstitial ad cooldown that ShowPlayHavenPlacement shares with
 * the ad callbacks subscribed in OnEnable. loadWWWAssets and its coroutine fetch an asset bundle
 * for a league and report through a label and a message panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;

public class Globals  :MonoBehaviour
{
	/// <summary>
	/// Save writes this string first and Load compares it. Any change makes existing save files be
	/// skipped, so the defaults from Awake stay until the next Save overwrites the file.
	/// </summary>
	public static string VersionString = "1.10";
	/// <summary>
	/// The first Awake sets this. Later copies destroy themselves, and OnDisable ends the analytics
	/// session only for this object.
	/// </summary>
	static Globals instance = null;
	
	public string chartboostIntersitialName;
	/// <summary>
	/// Seconds of ad cooldown, counted in FixedUpdate while bEnableTimer is set. The cooldown ends
	/// once the count passes 60.
	/// </summary>
	public float chartboosTimer = 0f;
	public bool bEnableTimer = false;
	/// <summary>
	/// Set when an AdMob interstitial fails to load. While it is set, ShowPlayHavenPlacement shows
	/// nothing. If bEnableTimer is also set, FixedUpdate makes one more display attempt and then
	/// clears this flag.
	/// </summary>
	public bool bCharboostFailed = false;
	bool bIntersitialShowed = false;
	
	bool bDisableAdmobIntersitial = false;
	public bool bStart = false;
	public string currPlacementName;
	public bool player_EnableAccelerator = false;
	public bool player_leftControl = false;
	public bool bNextlevelreturn = false;
	public bool bNextLigaReturn = false;
	public bool bAssetsBeginLoading = false;
	public bool bPracticeModeEnabled = false;
	
	
	public int version;
	private AssetBundle bundle;
	public string ActualLevelName;
	
	string appID_android_GooglePlay = "com.example.pickup.ep";
	string appID_android_AmazonGold = "com.example.pickup.ep";
	
	string flurryID_android_GooglePlay = "YOUR_FLURRY_API_KEY_GOOGLEPLAY";
	string flurryID_android_AmazonGold = "YOUR_FLURRY_API_KEY_AMAZON";
	
	string admobBannerID_android_GooglePlay = "YOUR_ADMOB_BANNER_ID";
	string admobInterstitialID_android_GooglePlay = "YOUR_ADMOB_INTERSTITIAL_ID";

	
	string chartboostID_android_GooglePlay_1 = "YOUR_CHARTBOOST_APP_ID";
	string chartboostID_android_GooglePlay_2 = "YOUR_CHARTBOOST_APP_SIGNATURE";
	
	
	string moreGames_android_GooglePlay = "https://play.google.com/store/apps/developer?id=Sample+Studio";
	string moreGames_android_AmazonGold = "http://www.amazon.com/gp/mas/dl/android?s=samplestudio";
	
	public bool bAppCracked = false;
	public bool bAssetsLoaded = false;
	string currentAssetsUrl;
	public string flurry_overall;
	public string flurry_parkPercent;
	public string flurry_collison;
	public string networkErrorString;
	/// <summary>
	/// Reads the fields in exactly the order Save writes them. A missing file is created with the
	/// current defaults, and a different version string leaves the defaults untouched. A read error
	/// is only logged, which can leave some fields loaded and the rest at their defaults.
	/// </summary>
	private void Load()
	{
		try
		{
			FileInfo playerDataFile = GetPlayerDataFileInfo();
			if(playerDataFile.Exists)
			{
				using(BinaryReader reader = new BinaryReader(playerDataFile.OpenRead()))
				{
					string savedVersion = reader.ReadString();
					if(savedVersion == VersionString)
					{
						CurrentLiga = reader.ReadInt32();
						
						// In Save's layout the second integer is CurreltLevel. It is read and
						// discarded to keep the stream aligned, so the level is not restored.
						reader.ReadInt32();
						player_EnableAccelerator = reader.ReadBoolean();

						SoundFxValue = reader.ReadSingle();
						MusicValue = reader.ReadSingle();
						player_leftControl = reader.ReadBoolean();
						//gameLeague
						for(int i=0; i<5; i++)
						 {
							for(int j=0; j<10; j++)
							{
								gameLeague[i,j] =  reader.ReadInt32();
							}
						 }
						//gameLeagueStar
						for(int i=0; i<5; i++)
						 {
							for(int j=0; j<10; j++)
							{
								gameLeagueStar[i,j] = reader.ReadInt32();
							}
						 }
						
						// After the 100 grid values come five pairs, interleaving the lock and
						// download status of each league.
						for(int i=0; i<5; i++)
						{
							LeagueLock[i] = reader.ReadInt32();
							loadedgameLeague[i] = reader.ReadInt32();
						}
						
						
					}
					reader.Close();
				}
			}
			else
			{
				this.Save();
			}
		}
		catch(System.Exception ex)
		{
			Debug.LogWarning("Load Error:" + ex.Message);
		}
	}
	
	public void Save()
	{
		try
		{
			FileInfo playerDataFile = GetPlayerDataFileInfo();
			if(playerDataFile.Exists)
			{
				// OpenWrite opens an existing file without truncating it, so the old file is
				// deleted first to avoid stale bytes after a shorter write.
				playerDataFile.Delete();
			}
			using(BinaryWriter writer = new BinaryWriter(playerDataFile.OpenWrite()))
			{
				writer.Write(VersionString);
				writer.Write(CurrentLiga);
				writer.Write(CurreltLevel);
				writer.Write(player_EnableAccelerator);

				writer.Write(SoundFxValue);
				writer.Write(MusicValue);				
				writer.Write(player_leftControl);
				
				for(int i=0; i<5; i++)
				 {
					for(int j=0; j<10; j++)
					{
						writer.Write(gameLeague[i,j]);
					}
				 }
				
				
				for(int i=0; i<5; i++)
				 {
					for(int j=0; j<10; j++)
					{
						writer.Write(gameLeagueStar[i,j]);
					}
				 }
				
				for(int i=0; i<5; i++)
				{
					writer.Write(LeagueLock[i]);
					writer.Write(loadedgameLeague[i]);

				}
				
				
				writer.Flush();
				writer.Close();
			}
		}
		catch(Exception ex)
		{
			Debug.LogWarning("Save Error:" + ex.Message);
		}
	}
	
	
	private static FileInfo GetPlayerDataFileInfo()
	{
		string filePath = Application.persistentDataPath + "/pickupPractice.dat";
		Debug.Log(filePath);
		return new FileInfo(filePath);
	}
	
	void OnEnable()
	{
	 	// OnDisable removes each of these subscriptions to static events. The two lists must stay
	 	// in step, since a static event keeps calling a handler whose object is gone.
	 	AdMobAndroidManager.dismissingScreenEvent += dismissingScreenEvent;
		AdMobAndroidManager.failedToReceiveAdEvent += failedToReceiveAdEvent;
		AdMobAndroidManager.leavingApplicationEvent += leavingApplicationEvent;
		AdMobAndroidManager.presentingScreenEvent += presentingScreenEvent;
		AdMobAndroidManager.receivedAdEvent += receivedAdEvent;
	
		AdMobAndroidManager.interstitialDismissingScreenEvent += interstitialDismissingScreenEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialLeavingApplicationEvent += interstitialLeavingApplicationEvent;
		AdMobAndroidManager.interstitialPresentingScreenEvent += interstitialPresentingScreenEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
	
	
		Chartboost.CBManager.didFailToLoadInterstitialEvent += ChartboostdidFailToLoadInterstitialEvent;
		Chartboost.CBManager.didDismissInterstitialEvent += ChartboostdidDismissInterstitialEvent;
		Chartboost.CBManager.didCloseInterstitialEvent += ChartboostdidCloseInterstitialEvent;
		Chartboost.CBManager.didClickInterstitialEvent += ChartboostdidClickInterstitialEvent;
		Chartboost.CBManager.didCacheInterstitialEvent += ChartboostdidCacheInterstitialEvent;
		Chartboost.CBManager.didShowInterstitialEvent += ChartboostdidShowInterstitialEvent;
		
		Chartboost.CBManager.didFailToLoadMoreAppsEvent += ChartboostdidFailToLoadMoreAppsEvent;
		Chartboost.CBManager.didDismissMoreAppsEvent += ChartboostdidDismissMoreAppsEvent;
		Chartboost.CBManager.didCloseMoreAppsEvent += ChartboostdidCloseMoreAppsEvent;
		Chartboost.CBManager.didClickMoreAppsEvent += ChartboostdidClickMoreAppsEvent;
		Chartboost.CBManager.didCacheMoreAppsEvent += ChartboostdidCacheMoreAppsEvent;
		Chartboost.CBManager.didShowMoreAppsEvent += ChartboostdidShowMoreAppsEvent;
		
	}
	
	void OnDisable()
	{
		AdMobAndroidManager.dismissingScreenEvent -= dismissingScreenEvent;
		AdMobAndroidManager.failedToReceiveAdEvent -= failedToReceiveAdEvent;
		AdMobAndroidManager.leavingApplicationEvent -= leavingApplicationEvent;
		AdMobAndroidManager.presentingScreenEvent -= presentingScreenEvent;
		AdMobAndroidManager.receivedAdEvent -= receivedAdEvent;

		AdMobAndroidManager.interstitialDismissingScreenEvent -= interstitialDismissingScreenEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialLeavingApplicationEvent -= interstitialLeavingApplicationEvent;
		AdMobAndroidManager.interstitialPresentingScreenEvent -= interstitialPresentingScreenEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
		
		Chartboost.CBManager.didFailToLoadInterstitialEvent -= ChartboostdidFailToLoadInterstitialEvent;
		Chartboost.CBManager.didDismissInterstitialEvent -= ChartboostdidDismissInterstitialEvent;
		Chartboost.CBManager.didCloseInterstitialEvent -= ChartboostdidCloseInterstitialEvent;
		Chartboost.CBManager.didClickInterstitialEvent -= ChartboostdidClickInterstitialEvent;
		Chartboost.CBManager.didCacheInterstitialEvent -= ChartboostdidCacheInterstitialEvent;
		Chartboost.CBManager.didShowInterstitialEvent -= ChartboostdidShowInterstitialEvent;
		
		Chartboost.CBManager.didFailToLoadMoreAppsEvent -= ChartboostdidFailToLoadMoreAppsEvent;
		Chartboost.CBManager.didDismissMoreAppsEvent -= ChartboostdidDismissMoreAppsEvent;
		Chartboost.CBManager.didCloseMoreAppsEvent -= ChartboostdidCloseMoreAppsEvent;
		Chartboost.CBManager.didClickMoreAppsEvent -= ChartboostdidClickMoreAppsEvent;
		Chartboost.CBManager.didCacheMoreAppsEvent -= ChartboostdidCacheMoreAppsEvent;
		Chartboost.CBManager.didShowMoreAppsEvent -= ChartboostdidShowMoreAppsEvent;
	    // A duplicate destroyed in Awake is still disabled, so this check stops it from ending the
	    // kept instance's session.
	    if(instance != null && instance == this)
		{
			FlurryAndroid.onEndSession();	
		}
	} 
	
	void dismissingScreenEvent()
	{
	 	Debug.Log( "Admob dismissingScreenEvent" );
	} 
	
	void failedToReceiveAdEvent( string error )
	{
		Debug.Log( "Admob failedToReceiveAdEvent: " + error );
	}
	
	void leavingApplicationEvent()
	{
		Debug.Log( "Admob leavingApplicationEvent" );
	}
	
	void presentingScreenEvent()
	{
		Debug.Log( "Admob presentingScreenEvent" );
	}
	
	void receivedAdEvent()
	{
		Debug.Log( "Admob receivedAdEvent" );
	}
	
	void interstitialDismissingScreenEvent()
	{
		// Requesting right after dismissal keeps a new interstitial loading for the next
		// ShowPlayHavenPlacement call. Setting bEnableTimer restarts the cooldown.
		AdMobAndroid.requestInterstital(admobInterstitialID_android_GooglePlay);
		Debug.Log( "Admob interstitialDismissingScreenEvent" );
		bEnableTimer = true;
		
	}
	
	void interstitialFailedToReceiveAdEvent( string error )
	{
		Debug.Log( "Admob interstitialFailedToReceiveAdEvent: " + error  );
		// The Chartboost interstitial is shown at once as a fallback. bCharboostFailed then lets
		// FixedUpdate retry while the cooldown flag is set.
		Chartboost.CBBinding.showInterstitial();	
		bCharboostFailed = true;
	}
	
	void interstitialLeavingApplicationEvent()
	{
		Debug.Log( "Admob interstitialLeavingApplicationEvent" );
	}
	
	void interstitialPresentingScreenEvent()
	{
		Debug.Log( "Admob interstitialPresentingScreenEvent" );
		AdMobAndroid.requestInterstital(admobInterstitialID_android_GooglePlay);
		bEnableTimer = true;
	}
	
	void interstitialReceivedAdEvent()
	{
		Debug.Log( "Admob interstitialReceivedAdEvent" );
	}
	
	void ChartboostdidFailToLoadInterstitialEvent(string location)
	{
		Debug.Log( "Chartboost didFailToLoadInterstitialEvent: " + location );
	}
	
	void ChartboostdidDismissInterstitialEvent(string location)
	{
	  	Debug.Log( " Chartboost didDismissInterstitialEvent: " + location );
	}
	
	void ChartboostdidCloseInterstitialEvent(string location)
	{
	   	Debug.Log( " ChartboostdidCloseInterstitialEvent: " + location );
	}
	
	void ChartboostdidClickInterstitialEvent(string location)
	{
	   Debug.Log( " Chartboost didClickInterstitialEvent: " + location );
	}
	
	void ChartboostdidCacheInterstitialEvent(string location)
	{
		
	   	Debug.Log( "Chartboost didCacheInterstitialEvent: " + location );
	}
	
	void ChartboostdidShowInterstitialEvent(string location)
	{
	   Debug.Log( "Chartboost didShowInterstitialEvent: " + location );
		// Caching after each show keeps a Chartboost interstitial ready for the next fallback.
		Chartboost.CBBinding.cacheInterstitial();	
		bEnableTimer = true;
	}
	
	void ChartboostdidFailToLoadMoreAppsEvent()
	{
	   	Debug.Log( "Chartboost didFailToLoadMoreAppsEvent" );
	}
	
	void ChartboostdidDismissMoreAppsEvent()
	{
	   	Debug.Log( "Chartboost didDismissMoreAppsEvent" );
	}
	
	void ChartboostdidCloseMoreAppsEvent()
	{
	  	Debug.Log( "Chartboost didCloseMoreAppsEvent" );
	}
	
	void ChartboostdidClickMoreAppsEvent()
	{
	   	Debug.Log( "Chartboost didClickMoreAppsEvent" );
	}
	
	void ChartboostdidCacheMoreAppsEvent()
	{
	   	Debug.Log( "Chartboost didCacheMoreAppsEvent" );
	}
	
	void ChartboostdidShowMoreAppsEvent()
	{
	    Debug.Log( "Chartboost didShowMoreAppsEvent" );
	}
	
	/// <summary>
	/// A null dictionary logs the event name with no parameters.
	/// </summary>
	public void SendFlurryEvent(String eventName, Dictionary<String,String> dict)
	{
		if(dict != null)
		{
			FlurryAndroid.logEvent(eventName, dict);
		}
		else
		{
			FlurryAndroid.logEvent(eventName, false);
		}
	}
	
	public string GetVersionString()
	{
		return VersionString;
	}	
	
	
	public int CurrentLiga = 1;
	public int CurreltLevel = 1;	
	public bool IsMainMenu = true;
	/// <summary>
	/// State for each league and level, where 1 means playable. Awake opens index 0 of every
	/// league.
	/// </summary>
	public int[,] gameLeague = new int[5,10];
	/// <summary>
	/// Download status for each league. The value 2 marks a league whose asset bundle finished
	/// loading.
	/// </summary>
	public int[] loadedgameLeague = new int[5];
	public int[,] gameLeagueStar = new int[5,10];
	public int[,] gameLeagueStarPractice = new int[5,10];
	
	
	public int[] LeagueLock = new int[5];
	/// <summary>
	/// One entry per league and level, at index 10*(league-1)+(level-1). Each entry holds the time
	/// limits that GetSpeedStar reads.
	/// </summary>
	public Vector3[] gameLeagueSpeed = new Vector3[50];
	
	
	public float SoundFxValue = 80f;
	public float MusicValue = 80f;
	public float accSenssitivity = 0.5f;
	public string url = "https://assets.example/truckext/allResources.unity3d";
	/// <summary>
	/// -1 means no download is in progress.
	/// </summary>
	public int currloadingLiga = -1;
	
	/// <summary>
	/// currloadingLiga and bAssetsBeginLoading mark a download in progress so that
	/// OnApplicationPause can restart it after a resume. Both are reset at the end.
	/// </summary>
	IEnumerator IELoadAssets(int liga)
	{
		currloadingLiga = liga;
		bAssetsBeginLoading = true;
		// Waits until the bundle manager finishes. The label is passed in and may hold a status or
		// error message afterwards.
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(this.url,5,alsoFelirat));
		bundle = AssetBundleManager.getAssetBundle(this.url,5);
		bAssetsLoaded =true;
		currentAssetsUrl = url;	
		// Any label text other than the ready message that loadWWWAssets sets is repeated in the
		// message panel.
		if(alsoFelirat)
		{
			if(alsoFelirat.text.Contains("Select your truck to play")==false)
				ShowMessageBox(alsoFelirat.text);
		}
		if(DownloadScreen){
			DownloadScreen.SetActive(false);
	 		// liga is 1 based, so league 1 is stored at index 0. A failed download leaves it unmarked.
	 		if(bundle)
	 			loadedgameLeague[liga-1] = 2;
			
		}
	 
		bAssetsBeginLoading = false;
		currloadingLiga = -1;
	}
	
	
	/// <summary>
	/// liga is 1 based and must be 1 to 5, since it indexes loadedgameLeague at liga-1. Every
	/// league uses the same url and bundle version 5. Both branches first unload a previously
	/// loaded bundle.
	/// </summary>
	public void loadWWWAssets(int liga)
	{
		GameObject labelObject = GameObject.Find ("alsoFelirat");
		if(labelObject)
		{
			alsoFelirat = labelObject.GetComponent<UILabel> ();
		}
		bool bNetworkConnected = false;
	
		
		// Only a local area network connection counts as online. Any other reachability value
		// leads to the no-internet message when a download is needed.
		if( iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaLocalAreaNetwork)
		{
			bNetworkConnected = true;
		}
		
		// A league marked 2 has finished a download before, so a new fetch starts without the
		// network check and without the download screen.
		if(loadedgameLeague[liga-1] == 2)
		{
			if(bAssetsLoaded== true )
			{
				AssetBundleManager.Unload (currentAssetsUrl,5,true);	
				bAssetsLoaded = false;
			}
			bundle = AssetBundleManager.getAssetBundle(this.url, 5);
			if(!bundle)
			{
				StartCoroutine(IELoadAssets(liga));
			}
			else
			{
				if(alsoFelirat)
				{
					// IELoadAssets recognises this exact text as a normal status rather than a
					// message to show.
					alsoFelirat.text = "Select your truck to play";
				}
			}
			
		}
		else
		{
			if(bAssetsLoaded== true )
			{
				AssetBundleManager.Unload (currentAssetsUrl,5,true);	
				bAssetsLoaded = false;
			}		
			bundle = AssetBundleManager.getAssetBundle(this.url, 5);
			if(!bundle)
			{
				if(bNetworkConnected == true)
				{
					if(DownloadScreen)
					{
						DownloadScreen.SetActive(true);
					}
					StartCoroutine(IELoadAssets(liga));
				}
				else
				{
					ShowMessageBox("No Internet access! Please try again later.");
				}
			}
			else
			{
				if(alsoFelirat)
				{
					alsoFelirat.text = "Select your truck to play";
				}
			}
		}
	}
	
	public GameObject DownloadScreen;	
	public GameObject MessagePanel;
	public MessageBoxHelper msgHelper;
	UILabel alsoFelirat;
	float DownloadPercent;
	/// <summary>
	/// msgHelper must be assigned whenever MessagePanel is, since only the panel is checked.
	/// </summary>
	public void GlobalMessagePanelClose()
	{
		if(MessagePanel)
		{
			bMessagePanelOpened = false;
			this.msgHelper.SetText(string.Empty);
			MessagePanel.SetActive(false);
		}
	}
	 
	void ShowMessageBox(string txt)
	{
		if(MessagePanel)
		{
			bMessagePanelOpened = true;
			MessagePanel.SetActive(true);
			this.msgHelper.SetText(txt);
		}

	}
	
	
	public bool bMessagePanelOpened = false;
	
	/// <summary>
	/// The defaults open every league but only the first level of each. Load then replaces them if
	/// a save with a matching version exists. DontDestroyOnLoad keeps this one object across
	/// scenes.
	/// </summary>
	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		else
		{
			instance = this;
		}
		
		DontDestroyOnLoad(this.gameObject);

		for(int i=0; i<5; i++)
		 {
			for(int j=0; j<10; j++)
			{
				gameLeague[i,j] = 0;
			}
		 }
		
		for(int i=0; i<5; i++)
		 {
			for(int j=0; j<10; j++)
			{
				gameLeagueStar[i,j] = 0;
			}
		 }
		
		for(int i=0; i<5; i++)
		{
			LeagueLock[i] = 0;
			loadedgameLeague[i] = 0;
		}
		
		LeagueLock[0] = 1;
		LeagueLock[1] = 1;
		LeagueLock[2] = 1;
		LeagueLock[3] = 1;
		LeagueLock[4] = 1;
		
		gameLeague	[0,0] = 1;
		gameLeague	[1,0] = 1;
		gameLeague	[2,0] = 1;
		gameLeague	[3,0] = 1;
		gameLeague	[4,0] = 1;
		
		
		Load();
		bgEffect = GetComponent<AudioSource>();
		Application.targetFrameRate = 60;
	}
	
	public AudioSource bgEffect;
	float admobTimer = 0f;
	public bool bIphone5 = false;
	public bool bNormal = false;
	public bool b16per10 = false;
	
	/// <summary>
	/// Saves on every pause and every resume. The first resume call only sets bStart, so the resume
	/// ad and the analytics event start from the second one.
	/// </summary>
	void OnApplicationPause( bool pause )
	{	
		if(pause)
		{
		}
		else
		{
			if(bStart)
			{
			    ShowPlayHavenPlacement("app_resume","cy_app_resume");
				SendFlurryEvent("app_resume",null);
				
				//start load assets
				if(bAssetsBeginLoading == true && currloadingLiga != -1)
				{
					// Forcing bAssetsLoaded makes loadWWWAssets unload currentAssetsUrl before it
					// restarts the interrupted league download.
					bAssetsLoaded=true; 
					loadWWWAssets(currloadingLiga);
				}
			}
			else
			{
		    bStart = true;
			}
		}
		
		Save();
	}
	
	/// <summary>
	/// The ad SDKs are initialised and both interstitials preloaded before the launch placement is
	/// requested. No cooldown is running yet, so that call tries to show an ad.
	/// </summary>
	void Start()
	{
		AdMobAndroid.init(admobBannerID_android_GooglePlay);
		Chartboost.CBBinding.init();
		AdMobAndroid.requestInterstital(admobInterstitialID_android_GooglePlay);	
		FlurryAndroid.onStartSession(flurryID_android_GooglePlay,false,false);
		Chartboost.CBBinding.cacheInterstitial();
		ShowPlayHavenPlacement("game_launch","cy_game_launch");
		SendFlurryEvent("app_launch",null);
	}
	
	
	/// <summary>
	/// Keeps the best result, so a starNum lower than the stored value is ignored. CurrentLiga and
	/// CurreltLevel are 1 based: league 2, level 3 writes gameLeagueStar[1,2].
	/// </summary>
	public void SetStars(int starNum)
	{

		if(gameLeagueStar[CurrentLiga-1,CurreltLevel-1] <=starNum)
		{
			gameLeagueStar[CurrentLiga-1,CurreltLevel-1] = starNum;
		}
	}
	
	/// <summary>
	/// x is the three-star limit, y the two-star and z the one-star. For level 2 of league 1 the
	/// index is 10*0+1 = 1; with x=40, y=60, z=90, a time of 50 gives 2 stars and 100 gives 0.
	/// </summary>
	public int GetSpeedStar(int elTime)
	{
		int nLevelNum = 10 * (CurrentLiga-1) +(CurreltLevel-1) ;

		
		int threeStar = (int)gameLeagueSpeed[nLevelNum].x;
		int twoStar = (int)gameLeagueSpeed[nLevelNum].y;
		int oneStar = (int)gameLeagueSpeed[nLevelNum].z;
		
		Debug.Log(CurrentLiga.ToString()+";"+ CurreltLevel.ToString()+";"+nLevelNum.ToString()+";"+elTime.ToString()+";"+threeStar.ToString() + ";"+twoStar.ToString()+";"+oneStar.ToString());
		// The limits are checked from the strictest down, and a time equal to a limit earns that
		// tier.
		if(elTime<=threeStar)
		{
			return 3;
		}
		if(elTime<=twoStar)
		{
			return 2;
		}
		if(elTime<=oneStar)
		{
			return 1;
		}		
		return 0;
		
	}
	
	/// <summary>
	/// Runs every frame from Update. A locked level (0) after the first opens when the level before
	/// it has at least 2 stars, and opening index 8 also opens index 9. Example: if league 1 has
	/// stars 3 then 1, index 1 opens, index 2 stays locked and bUnlockLiga is cleared.
	/// </summary>
	void UpdateFlags()
	{
		bool bUnlockLiga = true;
        for(int i=0; i<5; i++)
		{
			// Once any locked level fails its check, later leagues are no longer set to 1 in this
			// pass. Values that are already 1 stay as they are.
			if(bUnlockLiga == true)
			{
				LeagueLock[i] = 1;
			}
			for(int j=0; j<10; j++)
			{
				if(gameLeague [i,j] == 0 && j>0)
				{
					
					if(gameLeagueStar [i,j-1] >= 2)
					{
					gameLeague [i,j] = 1;
						if(j==8)						
						{
							gameLeague [i,j+1] = 1;
						}
					}
					else
					{
						bUnlockLiga = false;
					}
					
				}
			}
		}
	}
	
	/// <summary>
	/// Opens all 50 levels. LeagueLock is not changed, and UpdateFlags never sets a level back to
	/// 0.
	/// </summary>
	public void EnableAllLevel()
	{

		gameLeague	[0,0] = 1;
		gameLeague	[0,1] = 1;
		gameLeague	[0,2] = 1;
		gameLeague	[0,3] = 1;
		gameLeague	[0,4] = 1;
		gameLeague	[0,5] = 1;
		gameLeague	[0,6] = 1;
		gameLeague	[0,7] = 1;		
		gameLeague	[0,8] = 1;	
		gameLeague	[0,9] = 1;
		
		gameLeague	[1,0] = 1;
		gameLeague	[1,1] = 1;
		gameLeague	[1,2] = 1;
		gameLeague	[1,3] = 1;
		gameLeague	[1,4] = 1;
		gameLeague	[1,5] = 1;
		gameLeague	[1,6] = 1;
		gameLeague	[1,7] = 1;		
		gameLeague	[1,8] = 1;	
		gameLeague	[1,9] = 1;
		gameLeague	[2,0] = 1;
		gameLeague	[2,1] = 1;
		gameLeague	[2,2] = 1;
		gameLeague	[2,3] = 1;
		gameLeague	[2,4] = 1;
		gameLeague	[2,5] = 1;
		gameLeague	[2,6] = 1;
		gameLeague	[2,7] = 1;		
		gameLeague	[2,8] = 1;	
		gameLeague	[2,9] = 1;
		gameLeague	[3,0] = 1;
		gameLeague	[3,1] = 1;
		gameLeague	[3,2] = 1;
		gameLeague	[3,3] = 1;
		gameLeague	[3,4] = 1;
		gameLeague	[3,5] = 1;
		gameLeague	[3,6] = 1;
		gameLeague	[3,7] = 1;		
		gameLeague	[3,8] = 1;	
		gameLeague	[3,9] = 1;
		gameLeague	[4,0] = 1;
		gameLeague	[4,1] = 1;
		gameLeague	[4,2] = 1;
		gameLeague	[4,3] = 1;
		gameLeague	[4,4] = 1;
		gameLeague	[4,5] = 1;
		gameLeague	[4,6] = 1;
		gameLeague	[4,7] = 1;		
		gameLeague	[4,8] = 1;	
		gameLeague	[4,9] = 1;
		
	}
	public bool interstitialRequestSended = false;
	
	public int gate_collisonNum =0;
	void Update ()
	{
		UpdateFlags();
		if(bgEffect)
		{
		// The settings run from 0 to 100 percent, so the default 80 gives a volume of 0.8.
		bgEffect.volume  = this.SoundFxValue/100;
		}
		
		// Every tenth counted gate collision asks for an ad. The counter resets even when the
		// cooldown blocks the ad.
		if(gate_collisonNum>=10)
		{
			gate_collisonNum =0;
			this.ShowPlayHavenPlacement("XmasGate","XmasGate");
		}
	}

	public void StartBgEffect()
	{
		if(this.bgEffect)
		{
			bgEffect.Play();	
		}
	}
	public void StopBgEffect()
	{
		if(this.bgEffect)
		{
			bgEffect.Stop();	
		}
	}
	
	/// <summary>
	/// Shows nothing during the cooldown or while a retry after a failed load is pending. Otherwise
	/// it prefers a ready AdMob interstitial and falls back to Chartboost, then starts the
	/// 60-second cooldown.
	/// </summary>
	public void ShowPlayHavenPlacement(string name, string cydia_name)
	{
		if(bEnableTimer == false && bCharboostFailed == false)
		{
			Debug.Log("ShowChartboostPlacement ["+name+"]" ); 
			chartboostIntersitialName = name;
			if(AdMobAndroid.isInterstitalReady())
			{
				Debug.Log("AdMobAndroid.displayInterstital" ); 
				AdMobAndroid.displayInterstital();
				interstitialRequestSended = false;
				bEnableTimer = true;
			}
			else
			{
				Debug.Log("CBBinding.showInterstitial isInterstitalReady == false" ); 
				Chartboost.CBBinding.showInterstitial();	
				interstitialRequestSended = false;
				bEnableTimer = true;
			}
		}
		else
		{
		}
	}
	
	
	/// <summary>
	/// Runs for each GUI event while bAssetsLoaded is false. It copies the download fraction into a
	/// slider found by name.
	/// </summary>
	void OnGUI()
	{
		if(!bAssetsLoaded)
		{
			GameObject slider = GameObject.Find("DProgressBar");
			if(slider)
			{
				UISlider us = slider.GetComponent<UISlider>();
				us.sliderValue = AssetBundleManager.GetDownloadPercent();
			}
		}
	}
	
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime is the fixed step, so chartboosTimer counts cooldown
	/// seconds. After more than 60, bEnableTimer clears and ShowPlayHavenPlacement can show again.
	/// </summary>
	void FixedUpdate()
	{
		if(this.bEnableTimer)
		{
			if(bCharboostFailed== false)
			{
				this.chartboosTimer+= Time.deltaTime;
				if(chartboosTimer >60)
				{
					this.chartboosTimer =0f;		
					Debug.Log("chartboosTimer stop");
					bEnableTimer = false;
				}
			}
			else
			{
   					// This is the retry after a failed AdMob load. It displays whichever
   					// interstitial source is available, clears the failure flag and keeps the
   					// cooldown running.
   					if(AdMobAndroid.isInterstitalReady())
					{
						Debug.Log("AdMobAndroid.displayInterstital" ); 
						AdMobAndroid.displayInterstital();
					}
					else
					{
						Debug.Log("FixedUpdate AdMobAndroid.isInterstitalReady == failed show chartboost" ); 
						Chartboost.CBBinding.showInterstitial();	
					}
				interstitialRequestSended = false;
				bCharboostFailed = false;
				admobTimer =0f;
				bEnableTimer = true;
			}
		}
	}
	
	/// <summary>
	/// Sends OnPauseGame to each active GameObject. Objects without the method are skipped, and any
	/// exception is ignored.
	/// </summary>
	public void PauseGame()
	{
	   
		Debug.Log("PauseGame");
		try
	    {
	        UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
	        foreach (GameObject go in objects)
	        {
	            if (go != null)
	            {
	                go.SendMessage("OnPauseGame", SendMessageOptions.DontRequireReceiver);
	            }
	        }
	    }
	    catch
	    {
	    }       
	}
	 
	/// <summary>
	/// Mirrors PauseGame with OnResumeGame, reaching the same set of active objects.
	/// </summary>
	public void ResumeGame()
	{
	    Debug.Log("ResumeGame");
		try
	    {
			UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
	        foreach (GameObject go in objects)
	        {
	            if (go != null)
	            {
	                go.SendMessage("OnResumeGame", SendMessageOptions.DontRequireReceiver);
	            }
	        }
	    }
	    catch
	    {
	    }
	}
 	
	
}
