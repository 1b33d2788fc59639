// The start: plays the engine's part for a scene of the scripts (see the README).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Program
{
	/// <summary>
	/// Every image made by Image, in creation order; Main prints them in this order once the steps
	/// have played.
	/// </summary>
	static List<GUITexture> images = [];

	/// <summary>
	/// Gives each image its own named GameObject with a GUITexture; Last is the component just
	/// added.
	/// </summary>
	static GUITexture Image(string name)
	{
		images.Add(new GameObject(name).AddComponent<GUITexture>());
		return images.Last();
	}

	public static void Store()
	{
		foreach (string name in "storebg noadd unlockbows levelunlock buyNoAds buyAllBows buyAllBowsLevels homebtn moregames_btn".Split(' '))
			Image(name);
		new GameObject("store").AddComponent<StoreScript>();
	}

	public static void Game()
	{
		Image("lc_bg_black");
		GameObject popup = new GameObject("popup");
		popup.AddComponent<bonusPopupScript>();
		// Parenting bonus_popup to popup means deactivating popup hides the image too, because
		// activeInHierarchy follows the parent chain.
		Image("bonus_popup").transform.parent = popup.transform;
		new GameObject("ropejar").AddComponent<RopeJarAnimScript>();
		GameObject beep = new GameObject("beep");
		beep.AddComponent<AudioSource>();
		// The AudioSource is added before beepcontrol; the clip is a fresh non-null AudioClip
		// because the stub's AudioSource.Play plays only when a clip is set.
		beep.AddComponent<beepcontrol>().beepsound = new AudioClip();
	}

	static void Main(string[] args)
	{
		// Any first argument other than "store" builds the game scene; with no arguments args[0]
		// throws.
		if (args[0] == "store") Store();
		else Game();
		// Each name=value argument becomes a pref, split at the first '=' only: "archerylocks=12"
		// is stored with SetInt, "NoAds=true" with SetString. They are set before the first frame,
		// so Start already sees them.
		foreach (string[] pref in args.Where(a => a.Contains('=')).Select(a => a.Split('=', 2)))
		{
			if (int.TryParse(pref[1], out int n)) PlayerPrefs.SetInt(pref[0], n);
			else PlayerPrefs.SetString(pref[0], pref[1]);
		}
		Host.PlayFrame();
		// Skip(1) drops the scene name. A step "400,240" clicks and then plays one second (50
		// frames), "2.5" only plays 125 frames, and "beep" or "stop" call the beep script before
		// one second of play.
		foreach (string step in args.Skip(1).Where(a => !a.Contains('=')))
		{
			string[] point = step.Split(',');
			float seconds = 1;
			if (point.Length == 2) Host.Click(float.Parse(point[0]), float.Parse(point[1]));
			else if (step == "beep") beepcontrol.obj.startBeepSound();
			else if (step == "stop") beepcontrol.obj.stopBeepSound();
			else seconds = float.Parse(step);
			Host.Play(seconds);
		}
		foreach (GUITexture g in images)
		{
			Rect r = g.GetScreenRect();
			Console.WriteLine(g.gameObject.activeInHierarchy ? $"{g.gameObject.name} at ({r.x}, {r.y}, {r.width}, {r.height}) alpha {g.color.a}" : g.gameObject.name + " hidden");
		}
		if (args[0] == "store")
			Console.WriteLine($"NoAds={PlayerPrefs.GetString(gameEnum.NoAds)} archerylocks={PlayerPrefs.GetInt("archerylocks")}"
				+ string.Concat(Enumerable.Range(2, 5).Select(i => $" bow{i}buy={PlayerPrefs.GetInt("bow" + i + "buy")}")) + " level=" + Application.loadedLevelName);
		else
			Console.WriteLine($"jar={GameObject.Find("ropejar").transform.eulerAngles.x} beep={beepcontrol.obj.audio.isPlaying} paused={GameController.gamePaused} timer={GameController.timer} startTime={GameController.startTime}");
	}
}
