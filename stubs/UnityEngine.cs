// Stands in for the Unity engine: what the scripts and stubs use, drawing nothing; Host plays the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	public string name;
	/// <summary>
	/// Only null is false here, unlike Unity, where a destroyed object also converts to false.
	/// </summary>
	public static implicit operator bool(Object o) => o != null;
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public GUITexture guiTexture => gameObject.guiTexture;
	public AudioSource audio => gameObject.GetComponent<AudioSource>();
}

public class MonoBehaviour : Component
{
	internal bool started;
	public static void print(object message) => Debug.Log(message);
}

public class GameObject : Object
{
	internal static List<GameObject> scene = [];
	internal List<Component> components = [];
	bool active = true;

	public GameObject(string name)
	{
		this.name = name;
		AddComponent<Transform>();
		scene.Add(this);
	}

	public static GameObject Find(string name) => scene.Find(o => o.name == name && o.activeInHierarchy);
	public T AddComponent<T>() where T : Component, new() { T c = new T(); c.gameObject = this; components.Add(c); return c; }
	public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
	public Transform transform => GetComponent<Transform>();
	public GUITexture guiTexture => GetComponent<GUITexture>();
	public void SetActive(bool value) => active = value;
	public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	/// <summary>
	/// A missing method is silently skipped in this stub, unlike Unity, whose default SendMessage
	/// logs an error when no component receives it.
	/// </summary>
	public void SendMessage(string method) { foreach (Component c in components.ToArray()) Call(c, method); }

	internal static void Call(Component c, string method)
	{
		c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
	}
}

public class Transform : Component
{
	public Vector3 position, eulerAngles;
	public Transform parent;
	public Transform FindChild(string name) => GameObject.scene.Find(o => o.transform.parent == this && o.name == name)?.transform;
}

public class GUITexture : Component
{
	public Rect pixelInset;
	public Color color = new Color { r = 0.5f, g = 0.5f, b = 0.5f, a = 0.5f };

	public Rect GetScreenRect()
	{
		Vector3 p = transform.position;
		return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
	}
}

public class AudioClip : Object { }

public class AudioSource : Component
{
	public AudioClip clip;
	public bool isPlaying;
	/// <summary>
	/// The sound never ends by itself here: isPlaying stays true until Stop, unlike Unity, where it
	/// turns false when the clip finishes.
	/// </summary>
	public void Play() => isPlaying = clip != null;
	public void Stop() => isPlaying = false;
}

public struct Rect
{
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
}

public struct Vector2 { public float x, y; }

public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static implicit operator Vector2(Vector3 v) => new Vector2 { x = v.x, y = v.y };
}

public struct Color { public float r, g, b, a; }

public static class Screen { public static int width = 800, height = 480; }

public static class Input
{
	public static Vector3 mousePosition;
	internal static bool down;
	public static bool GetMouseButtonDown(int button) => button == 0 && down;
}

public static class Time
{
	public static float time;
	/// <summary>
	/// Fixed at 1/50 s in this stub, unlike Unity, where deltaTime is the measured time of the last
	/// frame.
	/// </summary>
	public const float deltaTime = 1 / 50f;
}

public static class PlayerPrefs
{
	static Dictionary<string, object> prefs = [];
	public static string GetString(string key) => prefs.GetValueOrDefault(key) as string ?? "";
	public static void SetString(string key, string value) => prefs[key] = value;
	public static int GetInt(string key) => prefs.GetValueOrDefault(key) as int? ?? 0;
	public static void SetInt(string key, int value) => prefs[key] = value;
	public static void DeleteAll() => prefs.Clear();
}

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class Application
{
	public static string loadedLevelName = "";
	internal static string loading;
	public static void LoadLevelAsync(string name) => loading = name;
}

/// <summary>
/// The seconds are ignored here, unlike Unity, where a coroutine yielding this resumes after that
/// time.
/// </summary>
public class WaitForSeconds { public WaitForSeconds(float seconds) { } }

// The host's part: a frame (Start, Update, time moves on, a scene load); a click for the next frame.
public static class Host
{
	public static void Click(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		Input.down = true;
	}

	public static void PlayFrame()
	{
		List<MonoBehaviour> scripts = GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		foreach (MonoBehaviour s in scripts.Where(s => !s.started))
		{
			s.started = true;
			GameObject.Call(s, "Start");
		}
		foreach (MonoBehaviour s in scripts)
			if (s.gameObject.activeInHierarchy && s.gameObject.components.Contains(s)) GameObject.Call(s, "Update");
		Time.time += Time.deltaTime;
		Input.down = false;
		if (Application.loading == null) return;
		List<GameObject> dropped = GameObject.scene;
		GameObject.scene = [];
		dropped.ForEach(o => o.SendMessage("OnDestroy"));
		Application.loadedLevelName = Application.loading;
		Application.loading = null;
	}

	public static void Play(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) PlayFrame();
	}
}
