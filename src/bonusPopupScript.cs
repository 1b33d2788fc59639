/*
 * Fades in a bonus popup over a half-transparent black backdrop. The first click, made while the
 * more-games view is not showing, fades both out and unpauses GameController. It also resets the
 * GameController timer and start time.
 */
using UnityEngine;
using System.Collections;

public class bonusPopupScript : MonoBehaviour {

	// Use this for initialization
	int counter;
	private GUITexture blackbg;
	GUITexture popuptexture_bg;
	bool runonce;
	
	void Start () {
		popuptexture_bg = transform.FindChild ("bonus_popup").guiTexture;
		popuptexture_bg.pixelInset = new Rect(0,0,Screen.width *0.8f,Screen.height*0.9f);
		popuptexture_bg.transform.position = new Vector3(0.1f,0.05f,10f);

		blackbg=GameObject.Find("lc_bg_black").guiTexture;
		blackbg.pixelInset=new Rect(0,0,Screen.width,Screen.height);
		blackbg.transform.position=new Vector3(0,0,1);		
		
		iTween.FadeTo(popuptexture_bg.gameObject,iTween.Hash("alpha",0.6f,"time",1,"delay",0.1f));
		iTween.FadeTo(blackbg.gameObject,iTween.Hash("alpha",0.5f,"time",1,"delay",0.1f));
	}
	
	void Update () {
		// runonce limits the dismissal to the first qualifying click; later clicks do nothing.
		if(runonce==false && Input.GetMouseButtonDown(0) && WebViewTest.ismoreGamesShowing==false)
		{
			iTween.FadeTo(popuptexture_bg.gameObject,iTween.Hash("alpha",0f,"time",0.5f,"delay",0.1f));
			iTween.FadeTo(blackbg.gameObject,iTween.Hash("alpha",0f,"time",0.5f,"delay",0.1f));
			
			GameController.gamePaused=false;
			GameController.timer=0;
			// The start time is truncated to whole seconds, so a click at 12.7 seconds stores 12.
			GameController.startTime=(int)Time.time;
		
			runonce=true;
		}
	}
	
	IEnumerator startGame()
	{
		yield return new WaitForSeconds(5);
		GameController.gamePaused=false;
		GameController.timer=0;
		GameController.startTime=(int)Time.time;
	}
}
