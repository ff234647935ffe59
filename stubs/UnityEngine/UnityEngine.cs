// Stand-in for the Unity engine: what the game's scripts call, and Host, which plays frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	public string name;

	/// <summary>
	/// Here destruction happens at once, where Unity waits until the end of the frame. A removed
	/// component gets no OnDestroy call.
	/// </summary>
	public static void Destroy (Object o)
	{
		if (o is Component c) c.gameObject.components.Remove(c);
		else if (o is GameObject go)
		{
			go.destroyed = true;
			go.transform.parent = null;
			go.SendMessage("OnDestroy");
		}
	}

	/// <summary>
	/// Here fields are copied shallowly, except that each growable list gets a new list of the same
	/// elements. No Awake runs on the copies, where Unity calls Awake on instantiated components.
	/// </summary>
	public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
	{
		var go = Clone((GameObject)original, null);
		go.name += "(Clone)";
		(go.transform.position, go.transform.rotation) = (position, rotation);
		return go;
	}

	static GameObject Clone (GameObject original, Transform parent)
	{
		var go = new GameObject(original.name);
		go.SetActive(original.activeSelf);
		go.transform.parent = parent;
		foreach (var c in original.components.Where(c => c is not Transform))
		{
			var copy = (Component)c.MemberwiseClone();
			copy.gameObject = go;
			foreach (var f in copy.GetType().GetFields())
				if (f.GetValue(copy) is IList list && !list.IsFixedSize)
					f.SetValue(copy, Activator.CreateInstance(f.FieldType, list));
			go.components.Add(copy);
		}
		foreach (var child in original.transform.children) Clone(child.gameObject, go.transform);
		return go;
	}
}

public class GameObject : Object
{
	internal List<Component> components = new();
	internal bool destroyed;
	public Transform transform;
	public bool activeSelf { get; private set; } = true;
	internal bool live => activeSelf && !destroyed && (transform.parent?.gameObject.live ?? true);

	public GameObject (string name)
	{
		this.name = name;
		transform = AddComponent<Transform>();
		Host.objects.Add(this);
	}

	public void SetActive (bool value) => activeSelf = value;

	/// <summary>
	/// This stub calls Awake even when the object is inactive, where Unity waits until the object
	/// becomes active.
	/// </summary>
	public T AddComponent<T> () where T : Component, new()
	{
		var c = new T { gameObject = this };
		components.Add(c);
		Host.Call(c, "Awake");
		return c;
	}

	public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();
	public T[] GetComponents<T> () => components.OfType<T>().ToArray();
	public void SendMessage (string method) => components.ToList().ForEach(c => Host.Call(c, method));
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public T GetComponent<T> () => gameObject.GetComponent<T>();
	/// <summary>
	/// Here inactive children are included, where Unity's default skips them.
	/// </summary>
	public T[] GetComponentsInChildren<T> () =>
		gameObject.GetComponents<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
	internal bool started;
	public void Invoke (string method, float time) => InvokeRepeating(method, time, -1);
	public void InvokeRepeating (string method, float time, float repeatRate) => Host.routines.Add((this, method, Timer(method, Time.time + time, repeatRate)));
	public void CancelInvoke (string method) => Host.routines.RemoveAll(r => r.owner == this && r.method == method);
	public void StartCoroutine (string method) => StartCoroutine((IEnumerator)Host.Call(this, method));
	public void StartCoroutine (IEnumerator routine) { if (routine.MoveNext()) Host.routines.Add((this, null, routine)); }

	IEnumerator Timer (string method, float due, float rate)
	{
		for (; ; due += rate)
		{
			while (Time.time < due) yield return null;
			Host.Call(this, method);
			if (rate < 0) yield break;
		}
	}
}

public class Transform : Component
{
	Transform mParent;
	internal List<Transform> children = new();
	public Vector3 position, localPosition, localScale = Vector3.one;
	public Quaternion rotation, localRotation;

	public Transform parent
	{
		get => mParent;
		set { mParent?.children.Remove(this); mParent = value; value?.children.Add(this); }
	}

	public Transform Find (string name) => children.Find(c => c.gameObject.name == name);
}

public struct Vector3 (float x, float y, float z)
{
	public float x = x, y = y, z = z;
	public static Vector3 zero => new();
	public static Vector3 one => new(1, 1, 1);
}

public struct Quaternion { public static Quaternion identity => new(); }

public static class Time { public static float time, deltaTime; }
public static class Random { public static int Range (int min, int max) => System.Random.Shared.Next(min, max); }

public static class Debug
{
	public static void Log (object message) => Console.WriteLine(message);
	public static void LogWarning (object message) => Console.WriteLine(message);
}

/// <summary>
/// Values live only in memory and Save does nothing, while Unity keeps them between runs.
/// </summary>
public static class PlayerPrefs
{
	static readonly Dictionary<string, object> prefs = new();
	public static int GetInt (string key, int defaultValue = 0) => (int)prefs.GetValueOrDefault(key, defaultValue);
	public static void SetInt (string key, int value) => prefs[key] = value;
	public static string GetString (string key, string defaultValue = "") => (string)prefs.GetValueOrDefault(key, defaultValue);
	public static void SetString (string key, string value) => prefs[key] = value;
	public static void Save () { }
	public static void DeleteAll () => prefs.Clear();
}

public static class Application
{
	public static string loadedLevelName, persistentDataPath = Directory.CreateDirectory(Path.GetTempPath() + "game-data").FullName;

	public static void LoadLevel (string name)
	{
		Host.objects.ForEach(Object.Destroy);
		Host.objects.Clear();
		Host.routines.Clear();
		loadedLevelName = name;
		Host.scenes.GetValueOrDefault(name)?.Invoke();
	}
}

public class AddComponentMenuAttribute (string menu) : Attribute { }
public class AudioSource : Behaviour { public bool isPlaying; public void Play () => isPlaying = true; }
public class BoxCollider : Behaviour { }
public class Texture : Object { }

public class WWW (string url)
{
	readonly System.Threading.Tasks.Task<byte[]> task = new HttpClient().GetByteArrayAsync(url);
	public string url = url;
	public bool isDone => task.IsCompleted;
	public float progress => isDone ? 1 : 0;
	public byte[] bytes => task.IsCompletedSuccessfully ? task.Result : [];
	public string text => System.Text.Encoding.UTF8.GetString(bytes);
	public string error => isDone && !task.IsCompletedSuccessfully ? "download failed" : null;
}

/// <summary>The stand-in's player: runs frames, delivers clicks, builds scenes.</summary>
public static class Host
{
	internal static List<GameObject> objects = new();
	internal static List<(MonoBehaviour owner, string method, IEnumerator routine)> routines = new();
	public static Dictionary<string, Action> scenes = new();
	const float step = 0.02f;

	public static bool RunUntil (Func<bool> done, float seconds)
	{
		for (float end = Time.time + seconds; !done(); Frame())
			if (Time.time > end) return false;
		return true;
	}

	public static void Run (float seconds) => RunUntil(() => false, seconds);

	public static void Click (GameObject go)
	{
		if (go.live && go.GetComponent<BoxCollider>().enabled) go.SendMessage("OnClick");
	}

	static void Frame ()
	{
		Time.deltaTime = step;
		Time.time += step;
		foreach (var go in objects.ToArray())
			foreach (var c in go.components.ToArray())
				if (go.live && c is MonoBehaviour m && m.enabled)
				{
					if (!m.started) { m.started = true; Call(m, "Start"); }
					Call(m, "Update");
				}
		foreach (var r in routines.ToArray())
			if (routines.Contains(r) && !r.routine.MoveNext()) routines.Remove(r);
		System.Threading.Thread.Sleep(1);
	}

	internal static object Call (object target, string method) =>
		target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
}
