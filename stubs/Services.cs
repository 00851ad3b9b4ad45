// Stand-in for Unity's engine services that the game's scripts call: Screen, Input, Time,
// Application, PlayerPrefs, Resources, Debug, Handheld and AndroidJavaObject (which hands each call
// to the stand-in of that Java plug-in, a class of the same full name in this folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 800;
		public static int height { get; internal set; } = 480;
		public static float dpi { get; internal set; } = 240f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.tecla == key; }
		public static Vector3 acceleration { get { return Engine.aceleracion; } }
		public static Touch[] touches { get { return Engine.toques; } }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Application
	{
		/// <summary>The scene is swapped at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.escenaPendiente = name; }

		public static void Quit()
		{
			Engine.terminado = true;
			Engine.Evento("application quit");
		}

		public static void OpenURL(string url) { Engine.Evento("page opened: " + url); }
	}

	/// <summary>Kept in a file when the start names one, so progress lasts from run to run; else in memory.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> mValores = new Dictionary<string, string>();
		static string mArchivo;

		internal static void Usar(string archivo)
		{
			mValores.Clear();
			mArchivo = archivo;
			if (archivo != null && File.Exists(archivo))
				foreach (string linea in File.ReadAllLines(archivo))
				{
					int tab = linea.IndexOf('\t');
					if (tab > 0) mValores[linea.Substring(0, tab)] = linea.Substring(tab + 1);
				}
		}

		static void Poner(string key, string value)
		{
			mValores[key] = value;
			if (mArchivo == null) return;
			List<string> lineas = new List<string>();
			foreach (KeyValuePair<string, string> kv in mValores)
				lineas.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(mArchivo, lineas);
		}

		static string Leer(string key)
		{
			string v;
			return mValores.TryGetValue(key, out v) ? v : null;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return int.TryParse(Leer(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float v;
			return float.TryParse(Leer(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") { return Leer(key) ?? defaultValue; }

		public static void SetInt(string key, int value) { Poner(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Poner(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Poner(key, value); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> mPrefabs = new Dictionary<string, GameObject>();

		/// <summary>
		/// A TextAsset from the game's text assets (Resources/NAME.txt beside the program), null
		/// when missing; a GameObject prefab, art that isn't here, is a blank placeholder with a
		/// Renderer of two materials named after it.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(TextAsset))
			{
				string archivo = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				return File.Exists(archivo) ? new TextAsset(File.ReadAllText(archivo)) { name = path } : null;
			}
			if (systemTypeInstance == typeof(GameObject))
			{
				GameObject prefab;
				if (!mPrefabs.TryGetValue(path, out prefab))
				{
					prefab = new GameObject(path);
					Engine.vivos.Remove(prefab);
					prefab.AddComponent<Renderer>().materials = new Material[] { new Material(path), new Material(path) };
					mPrefabs[path] = prefab;
				}
				return prefab;
			}
			return null;
		}
	}

	public static class Debug
	{
		/// <summary>The log, as Unity's player writes it; the start doesn't show it.</summary>
		public static readonly List<string> log = new List<string>();

		public static void Log(object message) { log.Add(message == null ? "Null" : message.ToString()); }

		/// <summary>Draws in the editor's scene view only, which isn't here.</summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Evento("vibration"); }
	}

	/// <summary>Hands each call to the stand-in of that Java plug-in.</summary>
	public class AndroidJavaObject
	{
		readonly object mPlugin;

		public AndroidJavaObject(string className, params object[] args)
		{
			mPlugin = Activator.CreateInstance(Engine.Tipo(className), args);
		}

		object Invocar(string methodName, object[] args)
		{
			try
			{
				return mPlugin.GetType().GetMethod(methodName).Invoke(mPlugin, args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		public void Call(string methodName, params object[] args) { Invocar(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return (T)Invocar(methodName, args); }
	}
}
