/*
 * Downloads the game's remote asset bundles into a local folder and then registers the ones
 * already on disk with the front end. CacheData fetches an AssetList bundle whose text has a
 * server version on its first line and one comma-separated asset per later line. It runs the
 * Download coroutine for each bundle named on those lines. ShouldDownload compares each bundle's
 * stored PlayerPrefs version with the listed one, and a bundle's version is stored only after it
 * downloads without error. LoadCachedData later rereads the cached AssetList from disk and hands
 * FE only the assets whose bundles are all current. IsNewerVersionAvailable compares the last seen
 * server version with the one CacheData read.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;

	using System.Security.Cryptography;

public class AssetBundleManager : MonoBehaviour
{	
	//Setting up asset bundles. 
	private static string serverVersion;
	/// <summary>
	/// Base download folder, built in Awake from gameVersion; every bundle URL is this plus the
	/// bundle name plus ".unity3d".
	/// </summary>
	private string url;
	public Texture tableTexture;
	public Texture tableBackboardTexture;
	private static string gameVersion = "1";
	/// <summary>
	/// Static, so the requests are shared by every instance; CacheData reads the list bundle
	/// through download after its loop finishes.
	/// </summary>
	private static WWW download;
	private static WWW assetDownload;
	/// <summary>
	/// Makes Download set the "Downloading" pref to 1 and wait on it at most once per instance,
	/// before the first bundle that needs fetching.
	/// </summary>
	private bool showedDownloadingWindow;
		
	//Downloading files
	// 1 Get the file name, version, path, and table/ball settings from the server. 
	// 2 If the file name versions don't match the IOS files, the pass them to be downloaded
	// 3 Shove the file into your documents folder. Support.Apple.Com/library


	enum ASSET_LIST_FIELDS{
	/// <summary>
	/// Column order of one AssetList line after the first; each value is cast to int and used as an
	/// index into the split line, so the order must match the list's columns exactly.
	/// </summary>
	ASSET_TYPE,
	NAME,
	THEME,
	VERSION,
	MODEL,
	THUMBNAIL,
	TICKET_AMOUNT,
	GAMES_PLAYED_LEVEL,
	MAIN_TEXTURE,
	TEXTURE_2,
	TEXTURE_3,
	TEXTURE_4,
	PROP_FBX,
	WALL_LIGHTMAP,
	FLOOR_LIGHTMAP
	}

	void Awake(){
		url = "http://www.game-assets.example/ballhop/ios/" + gameVersion + "/";
		showedDownloadingWindow = false;
		// Until CacheData reads a list, the server version equals the built-in one, so
		// IsNewerVersionAvailable cannot report an update yet.
		AssetBundleManager.serverVersion = gameVersion;
	}
	
	/// <summary>
	/// Coroutine: fetch the list, write it to disk, then download every bundle it names one at a
	/// time in list order, since each Download is awaited before the next starts.
	/// </summary>
	public IEnumerator CacheData(){
		string downloadString = this.url + "AssetList" + ".unity3d";

		download = new WWW(downloadString);
		yield return download;
		if(download.error == null) {

			// The list itself is written to disk on every successful fetch, without a version
			// check, so LoadCachedData always reads the newest list that was fetched.
			CacheAssetBundleData("AssetList", download);
			
			TextAsset myList = (TextAsset)download.assetBundle.mainAsset;
			// Lines are split on newline only, and blank lines are dropped, so a trailing newline
			// adds no empty asset line.
			string[] assetsData = myList.text.Split(new char[] {'\n'}, StringSplitOptions.RemoveEmptyEntries); {
				
				// Clears the flag that Download later sets to 1 and waits on, so the first wait
				// starts from 0.
				PlayerPrefs.SetInt ("Downloading", 0);

				for(int i=0; i<assetsData.Length;i++){
					//THIS ALLOWS US TO GET THE FIRST POSITION AND MARK IT AS SERVER VERSION.
					if (i == 0){
						// The first line holds only the server version, which
						// IsNewerVersionAvailable parses as an int.
						serverVersion = assetsData[i];
					}else{
						string[] assetData = assetsData [i].Split (','); 

						// One version number covers every bundle on the line; a value that is not
						// an integer makes Int32.Parse throw and ends the coroutine.
						int version = System.Int32.Parse (assetData [(int)ASSET_LIST_FIELDS.VERSION]); 
						
						//EVERY ASSET GETS ITS THUMBNAIL
						yield return StartCoroutine (Download (assetData [(int)ASSET_LIST_FIELDS.THUMBNAIL], version));
						
						//STEP ONE, GET THE ASSET TYPE TO INSTANTIATE
						string assetType = assetData [(int)ASSET_LIST_FIELDS.ASSET_TYPE];
						
						
						// A Table line needs its thumbnail and seven more bundles, a Ball line its
						// thumbnail and main texture, and any other type only its thumbnail.
						if (assetType == "Table") {
							//STEP TWO SET THE TABLE TEXTURES
							yield return StartCoroutine (Download (assetData [(int)ASSET_LIST_FIELDS.MAIN_TEXTURE], version));
							yield return StartCoroutine (Download (assetData [(int)ASSET_LIST_FIELDS.TEXTURE_2], version));
							yield return StartCoroutine (Download (assetData [(int)ASSET_LIST_FIELDS.TEXTURE_3], version));
							yield return StartCoroutine (Download (assetData [(int)ASSET_LIST_FIELDS.TEXTURE_4], version));
							yield return StartCoroutine (Download (assetData [(int)ASSET_LIST_FIELDS.PROP_FBX], version));
							yield return StartCoroutine (Download (assetData [(int)ASSET_LIST_FIELDS.WALL_LIGHTMAP], version));
							yield return StartCoroutine (Download (assetData [(int)ASSET_LIST_FIELDS.FLOOR_LIGHTMAP], version));
						} else
							if (assetType == "Ball") {
						//STEP TWO SET THE BALL TEXTURES
						yield return StartCoroutine (Download (assetData [(int)ASSET_LIST_FIELDS.MAIN_TEXTURE], version));
						}
					}//else

				}//for


				// Unloading with true also frees the objects loaded from the list bundle, after
				// the list text has been used.
				if (download.assetBundle != null) {
					download.assetBundle.Unload (true);
				}

				
			}
			
		}
		
	}//CacheData
	

	
	/// <summary>
	/// Fetches one bundle if its name is not "none" and ShouldDownload reports the stored version
	/// as older than version. On success the bundle is written to disk and the version is stored
	/// under the bundle name, so the same version is skipped on later runs; after an error nothing
	/// is stored and the bundle is tried again next time.
	/// </summary>
	private IEnumerator Download(string bundleName, int version)
	{
		if (bundleName != "none" && ShouldDownload (bundleName, version)) {
			// In the OSX editor there is no wait; elsewhere the first bundle to download sets the
			// flag to 1 and polls every 0.1 s until other code changes it.
			if (Application.platform != RuntimePlatform.OSXEditor && !showedDownloadingWindow) {
				PlayerPrefs.SetInt ("Downloading", 1);
				showedDownloadingWindow = true;
				while (PlayerPrefs.GetInt ("Downloading") == 1) {
					yield return new WaitForSeconds(0.1f);
				}
			}

			// The download goes ahead only when the flag is 0; any other value skips this bundle
			// after a 0.1 s pause, leaving its version unstored.
			if (PlayerPrefs.GetInt ("Downloading") == 0) {
				GameStateManager.SetGameState(GAME_STATE.LOAD_DOWNLOAD);
			
				assetDownload = new WWW (url + bundleName + ".unity3d");
				yield return assetDownload;
				if (assetDownload.error == null) {
					//save locallly and set to version
					CacheAssetBundleData (bundleName, assetDownload);
					PlayerPrefs.SetInt (bundleName, version);
					if (assetDownload.assetBundle != null) {
						assetDownload.assetBundle.Unload (true);
					}
				}
			} else {
				yield return new WaitForSeconds(0.1f);
			}
		}
	}//Download
	
	/*
	 * This function compares file versions, if the stored version is older than the server version we should download
	*/
	bool ShouldDownload(string bundleName, int version)
	{
		bool shouldDownload = false;
		// PlayerPrefs.GetInt gives 0 for a missing key, so a new bundle with version 1 downloads
		// (0 < 1), a stored 3 against a listed 3 does not, and a listed version of 0 never does.
		if (PlayerPrefs.GetInt (bundleName) < version) {
			shouldDownload = true;
		}
		return shouldDownload;
	}//ShouldDownload
	
	
	/// <summary>
	/// Writes the downloaded bytes to the documents folder as the bundle name plus ".unity3d",
	/// replacing any earlier file; LoadCachedData reads the AssetList file back from there.
	/// </summary>
	void CacheAssetBundleData (string bundleName, WWW wwwData)
	{
		string iosPath = GetDocumentsPath ();
		string fileName = bundleName + ".unity3d";
		string path = iosPath + fileName;

		// A bundle name that resolves outside the documents folder, for example one containing
		// "../", gets no file written.
		if (!IsInsideFolder (iosPath, path)) {
			return;
		}

		//Create the file.
		FileStream fs = new FileStream (path, System.IO.FileMode.Create);
		fs.Write (wwwData.bytes, 0, wwwData.bytes.Length);
		fs.Close ();
	}//CacheAssetBundleData

	/// <summary>
	/// Both paths are made absolute, so "." and ".." segments are resolved before the check.
	/// </summary>
	private static bool IsInsideFolder (string folder, string path)
	{
		string baseFull = Path.GetFullPath (folder);
		// A trailing separator is added so that a folder "/a/Docs" does not match a sibling path
		// like "/a/DocsOld/x".
		if (!baseFull.EndsWith (Path.DirectorySeparatorChar.ToString ()) &&
		    !baseFull.EndsWith (Path.AltDirectorySeparatorChar.ToString ())) {
			baseFull += Path.DirectorySeparatorChar;
		}
		string fullPath = Path.GetFullPath (path);
		return fullPath.StartsWith (baseFull, StringComparison.Ordinal);
	}//IsInsideFolder
	
	/// <summary>
	/// Desktop players and editors use a CachedAssetBundles folder next to the data folder; every
	/// other platform uses a Documents folder derived from dataPath.
	/// </summary>
	public static string GetDocumentsPath() {
		string path;
		if(Application.platform == RuntimePlatform.OSXEditor ||
		   Application.platform == RuntimePlatform.WindowsPlayer ||
		   Application.platform == RuntimePlatform.OSXWebPlayer ||
		   Application.platform == RuntimePlatform.OSXDashboardPlayer ||
		   Application.platform == RuntimePlatform.WindowsWebPlayer ||
		   Application.platform == RuntimePlatform.WindowsEditor ||
       		Application.platform == RuntimePlatform.OSXPlayer)
		{
			path = Application.dataPath + "/../CachedAssetBundles/";
		}
		else
		{
			string iPhonePath = Application.dataPath;
			// The path must end in "/Data": "/var/x/Game.app/Data" loses "/Data" to give
			// "/var/x/Game.app", then cutting at the last '/' gives "/var/x", and the result is
			// "/var/x/Documents/".
			iPhonePath = iPhonePath.Substring (0, iPhonePath.Length - "/Data".Length);
			iPhonePath = iPhonePath.Substring (0, iPhonePath.LastIndexOf ('/'));
			path = iPhonePath + "/Documents/";
		}
		return path;
	}//GetDocumentsPath
	
	/* This function loads the asset list data from the client.
	 * for each file in the AssetList,check the following before loading ANY assetbundle
	*/
	public IEnumerator LoadCachedData()
	{
		
		// The FE reset calls come before any Set call below, so each asset that passes its checks
		// is handed to FE during this pass.
		ScoreManager.ResetRewardInfo();
		FE fe = (FE)GameObject.Find("FE").GetComponent(typeof(FE));
		fe.ResetTableInfo();
		fe.ResetBallInfo();
		fe.ResetPrizeInfo();
		fe.ResetThemeInfo();
		// On Android no list is read and no asset is handed to FE, but product ids are still
		// generated at the end.
		if (Application.platform != RuntimePlatform.Android)
		{
			// Reads the copy that CacheAssetBundleData wrote, through a file URL.
			string cachedAsset = "file://" + GetDocumentsPath () + "AssetList" + ".unity3d";
			
			WWW asset = new WWW(cachedAsset);
			yield return asset;
			if(asset.error == null) {
				
				TextAsset myCachedList = (TextAsset)asset.assetBundle.mainAsset;
				string[] cachedAssetsData = myCachedList.text.Split(new char[] {'\n'}, StringSplitOptions.RemoveEmptyEntries);
				for(int i=0; i<cachedAssetsData.Length; i++)
				{
					
					if (i == 0) {
						continue;
					}
					string[] cachedAssetData = cachedAssetsData[i].Split(',');
					int version = System.Int32.Parse(cachedAssetData[(int)ASSET_LIST_FIELDS.VERSION]); //Important, this is NOT incremental
					if(cachedAssetData[(int)ASSET_LIST_FIELDS.ASSET_TYPE] == "Table") {
						// An asset is handed to FE only if ShouldDownload is false for every
						// bundle it names, so one stale or failed bundle hides the whole asset;
						// types other than Table, Ball, Prize and Theme are ignored.
						if(!ShouldDownload(cachedAssetData[(int)ASSET_LIST_FIELDS.THUMBNAIL], version)
						   && !ShouldDownload(cachedAssetData[(int)ASSET_LIST_FIELDS.MAIN_TEXTURE], version)
						   && !ShouldDownload(cachedAssetData[(int)ASSET_LIST_FIELDS.TEXTURE_2], version)
						   && !ShouldDownload(cachedAssetData[(int)ASSET_LIST_FIELDS.TEXTURE_3], version)
						   && !ShouldDownload(cachedAssetData[(int)ASSET_LIST_FIELDS.TEXTURE_4], version)
						   && !ShouldDownload(cachedAssetData[(int)ASSET_LIST_FIELDS.WALL_LIGHTMAP], version)
						   && !ShouldDownload(cachedAssetData[(int)ASSET_LIST_FIELDS.FLOOR_LIGHTMAP], version)
						   && !ShouldDownload(cachedAssetData[(int)ASSET_LIST_FIELDS.PROP_FBX], version)) {
							fe.SetTableInfo(cachedAssetData[(int)ASSET_LIST_FIELDS.NAME],
							                cachedAssetData[(int)ASSET_LIST_FIELDS.THEME], 
							                cachedAssetData[(int)ASSET_LIST_FIELDS.THUMBNAIL], 
							                cachedAssetData[(int)ASSET_LIST_FIELDS.TICKET_AMOUNT],
							                cachedAssetData[(int)ASSET_LIST_FIELDS.GAMES_PLAYED_LEVEL],
							                cachedAssetData[(int)ASSET_LIST_FIELDS.MAIN_TEXTURE],
							                cachedAssetData[(int)ASSET_LIST_FIELDS.TEXTURE_2],
							                cachedAssetData[(int)ASSET_LIST_FIELDS.TEXTURE_3],
							                cachedAssetData[(int)ASSET_LIST_FIELDS.TEXTURE_4],
							                cachedAssetData[(int)ASSET_LIST_FIELDS.PROP_FBX],
							                cachedAssetData[(int)ASSET_LIST_FIELDS.WALL_LIGHTMAP],
							                cachedAssetData[(int)ASSET_LIST_FIELDS.FLOOR_LIGHTMAP]);
						}
						
					} else
						if(cachedAssetData[(int)ASSET_LIST_FIELDS.ASSET_TYPE] == "Ball") {
							if(!ShouldDownload(cachedAssetData[(int)ASSET_LIST_FIELDS.THUMBNAIL], version)
							   && !ShouldDownload(cachedAssetData[(int)ASSET_LIST_FIELDS.MAIN_TEXTURE], version)) {
								fe.SetBallInfo(cachedAssetData[(int)ASSET_LIST_FIELDS.NAME],
								               cachedAssetData[(int)ASSET_LIST_FIELDS.THEME], 
								               cachedAssetData[(int)ASSET_LIST_FIELDS.THUMBNAIL], 
								               cachedAssetData[(int)ASSET_LIST_FIELDS.TICKET_AMOUNT], 
								               cachedAssetData[(int)ASSET_LIST_FIELDS.GAMES_PLAYED_LEVEL], 
								               cachedAssetData[(int)ASSET_LIST_FIELDS.MAIN_TEXTURE]);
							}
						} else
							if(cachedAssetData[(int)ASSET_LIST_FIELDS.ASSET_TYPE] == "Prize") {
								if(!ShouldDownload(cachedAssetData[(int)ASSET_LIST_FIELDS.THUMBNAIL], version)) { //No downloads needed
									fe.SetPrizeInfo(cachedAssetData[(int)ASSET_LIST_FIELDS.NAME],
									                cachedAssetData[(int)ASSET_LIST_FIELDS.THEME], 
									                cachedAssetData[(int)ASSET_LIST_FIELDS.THUMBNAIL], 
									                cachedAssetData[(int)ASSET_LIST_FIELDS.TICKET_AMOUNT], 
									                cachedAssetData[(int)ASSET_LIST_FIELDS.GAMES_PLAYED_LEVEL]);
								}
							} else
								if(cachedAssetData[(int)ASSET_LIST_FIELDS.ASSET_TYPE] == "Theme") {
									if(!ShouldDownload(cachedAssetData[(int)ASSET_LIST_FIELDS.THUMBNAIL], version)) {
										fe.SetThemeInfo(cachedAssetData[(int)ASSET_LIST_FIELDS.THEME], 
										                cachedAssetData[(int)ASSET_LIST_FIELDS.THUMBNAIL]);
									}
								}
				}
				
			}			
			
			if (asset.assetBundle != null) {
				asset.assetBundle.Unload(true);
			}
		}
		
		// Runs whether or not the cached list could be read.
		StoreKit.GenerateProductIds();
		
	}//LoadCachedData
	
	//Checks to see if we have a version newer than the original.
	public static bool IsNewerVersionAvailable()
	{
		bool needsUpdate = false;
		// The first call seeds the stored value with the built-in game version.
		if (!PlayerPrefs.HasKey ("VersionCheck")) {
			PlayerPrefs.SetInt("VersionCheck", System.Int32.Parse(AssetBundleManager.gameVersion));
		}
		// Throws if serverVersion is not an integer string, for example when it is still null
		// because Awake has not run.
		int serverInt = System.Int32.Parse(AssetBundleManager.serverVersion);
		// Reports true once per increase, because the new value is stored: stored 1 and server "2"
		// gives true and stores 2, and the next call gives false.
		if (PlayerPrefs.GetInt("VersionCheck") < serverInt ) {
			needsUpdate = true;
			PlayerPrefs.SetInt("VersionCheck", serverInt);
		}
		return needsUpdate;
	}//IsNewerVersionAvailable
}
