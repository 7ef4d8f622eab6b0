using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadManager : MonoBehaviour
{
	public static AssetBundle table = null;
	public static AssetBundle tableBackboard = null;
	public static AssetBundle ball = null;
	public static AssetBundle wall = null;
	public static AssetBundle floor = null;
	public static AssetBundle prop = null;
	public static AssetBundle wallLightmap = null;
	public static AssetBundle floorLightmap = null;
	public static AssetBundle rewardThumbnail;

	private AssetBundleManager assetBundleManager;
	
	private void Awake()
	{
		assetBundleManager = (AssetBundleManager) GameObject.Find("GameEngine").GetComponent(typeof(AssetBundleManager));
	}

	public void LoadFE(GAME_STATE gameState, bool downloadData)
	{
		GameStateManager.SetGameState(GAME_STATE.LOAD);

		LoadingAnimation.Reset();

		GameObject gameGameObject = GameObject.Find("Game");
		if(gameGameObject != null)
		{
			MainGame mainGame = (MainGame) gameGameObject.GetComponent(typeof(MainGame));
			mainGame.ExitBackend();

			GameObject ballManagerGameObject = GameObject.Find("BallManager");
			if(ballManagerGameObject != null)
			{
				BallManager ballManagerScript = (BallManager) ballManagerGameObject.GetComponent(typeof(BallManager));
				ballManagerScript.ExitBackend();
			}

			Destroy(gameGameObject);
		}

		Resources.UnloadUnusedAssets();

		StartCoroutine(LoadFE2(gameState, downloadData));
	}
	
	private IEnumerator LoadFE2(GAME_STATE gameState, bool downloadData)
	{
		yield return new WaitForSeconds(1.0f);

		GameFlow gameFlow = (GameFlow) GameObject.Find("GameEngine").GetComponent(typeof(GameFlow));
		if(gameFlow.IsWebBuild() == false && Application.platform != RuntimePlatform.Android && downloadData)
		{
			yield return StartCoroutine(assetBundleManager.CacheData());	
			if(AssetBundleManager.IsNewerVersionAvailable())
			{
				CustomDialog.ShowAlertDialog("Update available", "A newer version of the game is available. Please update.");
			}
		}
		
		GameObject common = GameObject.Find("Common");
		if(common == null)
		{
			AsyncOperation commonAsync = Application.LoadLevelAdditiveAsync("Common");
		    while (!commonAsync.isDone) 
			{
		        yield return new WaitForSeconds(0.1f);
		    }
		}

		if(table != null)
		{
			table.Unload(true);
			table = null;
		}

		if(tableBackboard != null)
		{
			tableBackboard.Unload(true);
			tableBackboard = null;
		}

		if(ball != null)
		{
			ball.Unload(true);
			ball = null;
		}
		
		if(wall != null)
		{
			wall.Unload(true);
			wall = null;
		}

		if(floor != null)
		{
			floor.Unload(true);
			floor = null;
		}

		if(prop != null)
		{
			prop.Unload(true);
			prop = null;
		}

		if(wallLightmap != null)
		{
			wallLightmap.Unload(true);
			wallLightmap = null;
		}

		if(floorLightmap != null)
		{
			floorLightmap.Unload(true);
			floorLightmap = null;
		}

		if(rewardThumbnail != null)
		{
			rewardThumbnail.Unload(true);
			rewardThumbnail = null;
		} 

		AsyncOperation asyncLoad = Application.LoadLevelAdditiveAsync("FE");
	    while (!asyncLoad.isDone) 
		{
	        yield return new WaitForSeconds(0.1f);
	    }
		
		yield return StartCoroutine(assetBundleManager.LoadCachedData());

		#if UNITY_IOS && !UNITY_WEBGL
		StoreKit.SendProductIds();
		#endif		
		
		CameraLogic cameraLogic = (CameraLogic) GameObject.Find("Main Camera").GetComponent(typeof(CameraLogic));
		cameraLogic.ResetCamera();
		cameraLogic.SetFeCamera();
		
		GameStateManager.SetGameState(gameState);
	}

	public void LoadGame()
	{
		GameStateManager.SetGameState(GAME_STATE.LOAD);

		LoadingAnimation.Reset();

		GameObject feGameObject = GameObject.Find("FE");
		if(feGameObject != null)
		{
			FE feScript = (FE) feGameObject.GetComponent(typeof(FE));
			feScript.ExitFe();
			
			Destroy(feGameObject);
		}
		
		Resources.UnloadUnusedAssets();
		
		StartCoroutine(LoadGame2());
	}
	
	private IEnumerator LoadGame2()
	{
		yield return new WaitForSeconds(1.0f);
		
		if(Application.platform != RuntimePlatform.Android)
		{	
			string tableTexture = PlayerPrefsManager.GetSafeString("TableTexture");
			string cachedTableAsset = "file://" + AssetBundleManager.GetDocumentsPath() + tableTexture + ".unity3d";
			WWW assetTable = new WWW(cachedTableAsset);
			yield return assetTable;
			if(assetTable.error == null) {	            
				table = assetTable.assetBundle;
			}
			else {
				table = null;
			}

			string tableBackboardTexture = PlayerPrefsManager.GetSafeString("TableBackboardTexture");
			string cachedTableBackboardAsset = "file://" + AssetBundleManager.GetDocumentsPath() + tableBackboardTexture + ".unity3d";
			WWW assetTableBackboard = new WWW(cachedTableBackboardAsset);
			yield return assetTableBackboard;
			if(assetTableBackboard.error == null) {	            
				tableBackboard = assetTableBackboard.assetBundle;
			}
			else {
				tableBackboard = null;
			}
			
			string ballTexture = PlayerPrefsManager.GetSafeString("BallTexture");
			string cachedBallAsset = "file://" + AssetBundleManager.GetDocumentsPath() + ballTexture + ".unity3d";
			WWW assetBall = new WWW(cachedBallAsset);
			yield return assetBall;
			if(assetBall.error == null) {	            
				ball = assetBall.assetBundle;
			}
			else {
				ball = null;
			}

			string wallTexture = PlayerPrefsManager.GetSafeString("TableWallTexture");
			string cachedWallAsset = "file://" + AssetBundleManager.GetDocumentsPath() + wallTexture + ".unity3d";
			WWW assetWall = new WWW(cachedWallAsset);
			yield return assetWall;
			if(assetWall.error == null) {	            
				wall = assetWall.assetBundle;
			}
			else {
				wall = null;
			}

			string floorTexture = PlayerPrefsManager.GetSafeString("TableFloorTexture");
			string cachedFloorAsset = "file://" + AssetBundleManager.GetDocumentsPath() + floorTexture + ".unity3d";
			WWW assetFloor = new WWW(cachedFloorAsset);
			yield return assetFloor;
			if(assetFloor.error == null) {	            
				floor = assetFloor.assetBundle;
			}
			else {
				floor = null;
			}

			string propFbx = PlayerPrefsManager.GetSafeString("TableProp");
			if(propFbx != "none")
			{
				string cachedPropAsset = "file://" + AssetBundleManager.GetDocumentsPath() + propFbx + ".unity3d";
				WWW assetProp = new WWW(cachedPropAsset);
				yield return assetProp;
				if(assetProp.error == null) {	            
					prop = assetProp.assetBundle;
				}
				else {
					prop = null;
				}
			}
			else
			{
				prop = null;
			}

			string wallLightmapTexture = PlayerPrefsManager.GetSafeString("LightmapWall");
			if(wallLightmapTexture != "none")
			{
				string cachedWallLightmapAsset = "file://" + AssetBundleManager.GetDocumentsPath() + wallLightmapTexture + ".unity3d";
				WWW assetWallLightmap = new WWW(cachedWallLightmapAsset);
				yield return assetWallLightmap;
				if(assetWallLightmap.error == null) {	            
					wallLightmap = assetWallLightmap.assetBundle;
				}
				else {
					wallLightmap = null;
				}
			}
			else
			{
				wallLightmap = null;
			}

			string floorLightmapTexture = PlayerPrefsManager.GetSafeString("LightmapFloor");
			if(floorLightmapTexture != "none")
			{
				string cachedFloorLightmapAsset = "file://" + AssetBundleManager.GetDocumentsPath() + floorLightmapTexture + ".unity3d";
				WWW assetFloorLightmap = new WWW(cachedFloorLightmapAsset);
				yield return assetFloorLightmap;
				if(assetFloorLightmap.error == null) {	            
					floorLightmap = assetFloorLightmap.assetBundle;
				}
				else {
					floorLightmap = null;
				}
			}
			else
			{
				floorLightmap = null;
			}

			ScoreManager.RewardInfo myRewardInfo = ScoreManager.GetNextReward();
			string thumbnail = "file://" + AssetBundleManager.GetDocumentsPath() + myRewardInfo.thumbnail + ".unity3d";
			WWW assetThumbnail = new WWW(thumbnail);
			yield return assetThumbnail;
			if(assetThumbnail.error == null) {
				rewardThumbnail = assetThumbnail.assetBundle;
			}
			else {
				rewardThumbnail = null;
			} 
		}

		CameraLogic cameraLogic = (CameraLogic) GameObject.Find("Main Camera").GetComponent(typeof(CameraLogic));
		cameraLogic.ResetCamera();

		AsyncOperation asyncLoad = Application.LoadLevelAdditiveAsync("Game");
	    while (!asyncLoad.isDone) 
		{
	        yield return new WaitForSeconds(0.1f);
	    }
				
		cameraLogic.SetGameCamera();
		
		GameStateManager.SetGameState(GAME_STATE.GAME);

	}

	public static IEnumerator ReloadGame()
	{
		GameStateManager.SetGameState(GAME_STATE.LOAD);

		LoadingAnimation.Reset();

		CameraLogic cameraLogic = (CameraLogic) GameObject.Find("Main Camera").GetComponent(typeof(CameraLogic));
		cameraLogic.ResetCamera();

		GameObject gameGameObject = GameObject.Find("Game");
		if(gameGameObject != null)
		{
			MainGame mainGame = (MainGame) gameGameObject.GetComponent(typeof(MainGame));
			mainGame.ExitBackend();

			Destroy(gameGameObject);
		}
		
		yield return new WaitForSeconds(0.1f);

		Resources.UnloadUnusedAssets();

		AsyncOperation asyncLoad = Application.LoadLevelAdditiveAsync("Game");
	    while (!asyncLoad.isDone) 
		{
	        yield return new WaitForSeconds(0.1f);
	    }
				
		cameraLogic.SetGameCamera();
		
		GameStateManager.SetGameState(GAME_STATE.GAME);
	}	
}
