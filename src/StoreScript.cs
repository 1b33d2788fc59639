//--------------------------------------------

using System.Collections.Generic;
using UnityEngine;
using Prime31;

/// <summary>
/// Builds a store screen from scene GUI textures and sells three items through Google Play billing.
/// Ownership is stored in PlayerPrefs, and the buy button of any owned item is hidden.
/// </summary>
public class StoreScript : MonoBehaviour {
	
	private GUITexture storebg;
	private GUITexture noaddimg;
	private GUITexture bowunlockimg;
	private GUITexture levelunlockimg;
	
	private GUITexture buyNoAds;
	private GUITexture buyAllBows;
	private GUITexture buyAllBowsLevels;
	
	private GUITexture homebtn;
	private GUITexture moregamesbtn;
	
	//--------------------Prime 31------------------------------
	bool purchasePending=false;
	bool mgamesclicked=false;
	/// <summary>
	/// Positions are normalized viewport coordinates, and insets are pixel sizes taken from
	/// Screen.width so images keep their aspect ratio; on a 1280-pixel-wide screen each item image
	/// is 268.8 by 320 pixels.
	/// </summary>
	void Start () {
		storebg=GameObject.Find ("storebg").guiTexture;
		storebg.pixelInset=new Rect(0,0,Screen.width,Screen.height);
		storebg.transform.position=new Vector3(0,0,0);
		
		noaddimg=GameObject.Find ("noadd").guiTexture;
		noaddimg.pixelInset=new Rect(0,0,Screen.width*0.21f,Screen.width*0.25f);
		noaddimg.transform.position=new Vector3(0.18f,0.24f,1);
		
		bowunlockimg=GameObject.Find ("unlockbows").guiTexture;
		bowunlockimg.pixelInset=new Rect(0,0,Screen.width*0.21f,Screen.width*0.25f);
		bowunlockimg.transform.position=new Vector3(0.3f,0.24f,1);
			
		levelunlockimg=GameObject.Find ("levelunlock").guiTexture;
		levelunlockimg.pixelInset=new Rect(0,0,Screen.width*0.21f,Screen.width*0.25f);
		levelunlockimg.transform.position=new Vector3(0.52f,0.24f,1);
		
		buyNoAds=GameObject.Find ("buyNoAds").guiTexture;
		buyNoAds.pixelInset=new Rect(0,0,Screen.width*0.13f,Screen.width*0.04f);
		buyNoAds.transform.position=new Vector3(0.221f,0.2f,1);
		
		buyAllBows=GameObject.Find ("buyAllBows").guiTexture;
		buyAllBows.pixelInset=new Rect(0,0,Screen.width*0.13f,Screen.width*0.04f);
		buyAllBows.transform.position=new Vector3(0.34f,0.2f,1);
		
		buyAllBowsLevels=GameObject.Find ("buyAllBowsLevels").guiTexture;
		buyAllBowsLevels.pixelInset=new Rect(0,0,Screen.width*0.13f,Screen.width*0.04f);
		buyAllBowsLevels.transform.position=new Vector3(0.56f,0.2f,1);
		
		homebtn=GameObject.Find ("homebtn").guiTexture;
		homebtn.pixelInset=new Rect(0,0,Screen.width*0.09f,Screen.width*0.09f);		
		homebtn.transform.position=new Vector3(0.42f,0,1);
		
		moregamesbtn=GameObject.Find ("moregames_btn").guiTexture;
		moregamesbtn.pixelInset=new Rect(0,0,Screen.width*0.08f,Screen.width*0.08f);		
		moregamesbtn.transform.position=new Vector3(0.52f,0.01f,1);
		
		// Runs before billing starts, so unlocks already stored in PlayerPrefs hide their buttons
		// at once without waiting for the store.
		checkLocks();
		
		
		//prime 31--------------------------------------------------
		string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
		GoogleIAB.init( key );		
	
		// These events are static, so the same four handlers must be removed in OnDestroy.
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		
		purchasePending=false;
		string[] skus = new string[]
		{
			"com.calvivia.archery3dpro.noads",
			"com.calvivia.archery3dpro.unlockallbows",
			"com.calvivia.archery3dpro.unlockallbowsandlevels"
		};
		// Owned items come back through queryInventorySucceededEvent, which writes them into
		// PlayerPrefs.
		GoogleIAB.queryInventory( skus );		
		
		
	}
	
	void OnDestroy()
	{
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
	}
	
	/// <summary>
	/// Derives button visibility from PlayerPrefs. It only hides buttons and never shows them
	/// again. With archerylocks at 12 or more, the all-bows button is hidden. The bundle button is
	/// hidden only at 15 or more and with all five bow flags equal to 1. With archerylocks at 15
	/// but bow4buy at 0, the bundle button stays visible.
	/// </summary>
	void checkLocks()
	{
		// Unity's implicit bool conversion skips this when the texture is missing or destroyed.
		if(PlayerPrefs.GetString(gameEnum.NoAds)=="true" && buyNoAds)
		{
			buyNoAds.gameObject.SetActive(false);
		}
		
		if(PlayerPrefs.GetInt("archerylocks")>=12)
		{
			buyAllBows.gameObject.SetActive(false);
		}
		if(PlayerPrefs.GetInt("archerylocks")>=15 && PlayerPrefs.GetInt("bow2buy")==1 && PlayerPrefs.GetInt("bow3buy")==1 && PlayerPrefs.GetInt("bow4buy")==1 && PlayerPrefs.GetInt("bow5buy")==1 && PlayerPrefs.GetInt("bow6buy")==1)
		{
			buyAllBowsLevels.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Writes the same PlayerPrefs keys as the inventory handler for the purchased product id,
	/// hides that product's button, then rechecks all buttons.
	/// </summary>
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		purchasePending=false;
		if(purchase.productId=="com.calvivia.archery3dpro.noads")
		{
			PlayerPrefs.SetString(gameEnum.NoAds,"true");
			buyNoAds.gameObject.SetActive(false);
		}
		
		if(purchase.productId=="com.calvivia.archery3dpro.unlockallbows")
		{
			PlayerPrefs.SetInt("bow2buy",1);
			PlayerPrefs.SetInt("bow3buy",1);
			PlayerPrefs.SetInt("bow4buy",1);
			PlayerPrefs.SetInt("bow5buy",1);
			PlayerPrefs.SetInt("bow6buy",1);
			buyAllBows.gameObject.SetActive(false);
		}
		
		if(purchase.productId=="com.calvivia.archery3dpro.unlockallbowsandlevels")
		{
			// 15 is the value checkLocks compares against for the bundle button.
			PlayerPrefs.SetInt("archerylocks",15);
			PlayerPrefs.SetInt("bow2buy",1);
			PlayerPrefs.SetInt("bow3buy",1);
			PlayerPrefs.SetInt("bow4buy",1);
			PlayerPrefs.SetInt("bow5buy",1);
			PlayerPrefs.SetInt("bow6buy",1);
			buyAllBowsLevels.gameObject.SetActive(false);
		}
		
		// Hides buttons implied by the new state as well. Buying the bundle sets archerylocks to
		// 15, which also passes the threshold of 12 and hides the all-bows button.
		checkLocks();
	}
	
	
	/// <summary>
	/// After a failure, the inventory is queried again, so anything the store already records as
	/// owned is still applied.
	/// </summary>
	void purchaseFailedEvent( string error )
	{
		purchasePending=false;
		string[] skus = new string[]
		{
			"com.calvivia.archery3dpro.noads",
			"com.calvivia.archery3dpro.unlockallbows",
			"com.calvivia.archery3dpro.unlockallbowsandlevels"
		};
		GoogleIAB.queryInventory( skus );			
	}
	
	
	/// <summary>
	/// A failed query leaves PlayerPrefs and the buttons as they were.
	/// </summary>
	void queryInventoryFailedEvent( string error )
	{
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
		
		// Each owned purchase is matched by product id, and unknown ids are ignored.
		foreach(GooglePurchase purch in purchases)
		{
			if(purch.productId=="com.calvivia.archery3dpro.noads")
			{
				// The no-ads button itself is hidden by the checkLocks call after the loop.
				PlayerPrefs.SetString(gameEnum.NoAds,"true");
			}

			if(purch.productId=="com.calvivia.archery3dpro.unlockallbows")
			{
				PlayerPrefs.SetInt("bow2buy",1);
				PlayerPrefs.SetInt("bow3buy",1);
				PlayerPrefs.SetInt("bow4buy",1);
				PlayerPrefs.SetInt("bow5buy",1);
				PlayerPrefs.SetInt("bow6buy",1);
				buyAllBows.gameObject.SetActive(false);
			}
			
			if(purch.productId=="com.calvivia.archery3dpro.unlockallbowsandlevels")
			{
				PlayerPrefs.SetInt("archerylocks",15);
				PlayerPrefs.SetInt("bow2buy",1);
				PlayerPrefs.SetInt("bow3buy",1);
				PlayerPrefs.SetInt("bow4buy",1);
				PlayerPrefs.SetInt("bow5buy",1);
				PlayerPrefs.SetInt("bow6buy",1);
			}
		}
		checkLocks();
	}	
	
	/// <summary>
	/// Takes a screen position in pixels. The home button loads the menu scene. Each buy button
	/// needs no pending purchase and an active object, because a hidden button still reports a
	/// screen rect. Because purchasePending is set on the first match, one click starts at most one
	/// purchase.
	/// </summary>
	void buttonsClickFunction(Vector2 position)
	{
		if(homebtn.GetScreenRect().Contains (Input.mousePosition))
		{
			Application.LoadLevelAsync("menupage");
		}
		//BUY------------------
		if(buyNoAds.GetScreenRect().Contains(position) && !purchasePending && buyNoAds.gameObject.activeInHierarchy)
		{
			GoogleIAB.purchaseProduct("com.calvivia.archery3dpro.noads", "payload that gets stored and returned");
			purchasePending=true;
		}
		
		if(buyAllBows.GetScreenRect().Contains(position) && !purchasePending && buyAllBows.gameObject.activeInHierarchy)
		{
			GoogleIAB.purchaseProduct("com.calvivia.archery3dpro.unlockallbows","payload that gets stored and returned");
			purchasePending=true;
		}
		
		if(buyAllBowsLevels.GetScreenRect().Contains(position) && !purchasePending && buyAllBowsLevels.gameObject.activeInHierarchy)
		{
			GoogleIAB.purchaseProduct("com.calvivia.archery3dpro.unlockallbowsandlevels","payload that gets stored and returned");
			purchasePending=true;
		}
	}
	
	void Update () {
		
		if(Input.GetMouseButtonDown(0))
		{
			// Clicks are ignored while the more-games view is showing.
			if(WebViewTest.ismoreGamesShowing)
				return;
			buttonsClickFunction(Input.mousePosition);
		}
	}
}
