// The start: it plays Unity's part over the stand-in of stubs/. It runs the game's frames at a fixed
// step on an 800x480 screen from the main menu, reads one command a line from standard input and
// prints after each what the screen shows and what the stand-ins did. PlayerPrefs are kept in
// PlayerPrefs.txt in the folder where it runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Play
{
	public const string help = "commands: click TEXT | clickat X Y | key escape | tilt DEGREES | touch accelerate|brake|none | wait SECONDS | quit";

	/// <summary>Starts the game on its main menu.</summary>
	public static void Start(string prefsFile)
	{
		Engine.Reset(prefsFile);
		Engine.sceneBuilder = Scenes.Build;
		Engine.LoadScene("MainMenu");
		Engine.Frame();
	}

	/// <summary>The first button or slider that the last frame drew whose text or texture name holds this.</summary>
	public static GUIDrawn Find(string text)
	{
		foreach (GUIDrawn d in Engine.drawn)
			if ((d.kind == "Button" || d.kind == "Slider") && d.text != null && d.text.Contains(text))
				return d;
		return null;
	}

	/// <summary>Runs one command; false when it can't be done.</summary>
	public static bool Run(string line)
	{
		string[] partes = line.Trim().Split(new[] { ' ' }, 2);
		string arg = partes.Length > 1 ? partes[1].Trim() : string.Empty;
		float numero;
		switch (partes[0])
		{
			case "click":
				GUIDrawn d = Find(arg);
				if (d == null) return false;
				return Clic(d.rect.x + d.rect.width / 2f, d.rect.y + d.rect.height / 2f);
			case "clickat":
				string[] xy = arg.Split(' ');
				float x, y;
				if (xy.Length != 2 || !Numero(xy[0], out x) || !Numero(xy[1], out y)) return false;
				return Clic(x, y);
			case "key":
				if (arg != "escape") return false;
				Engine.PressKey(KeyCode.Escape);
				Frames(2);
				return true;
			case "tilt":
				if (!Numero(arg, out numero)) return false;
				double radianes = numero * Math.PI / 180.0;
				Engine.SetAcceleration(new Vector3((float)Math.Sin(radianes), 0f, -(float)Math.Cos(radianes)));
				Frames(1);
				return true;
			case "touch":
				// Touches count from the bottom left corner of the screen.
				if (arg == "accelerate") Engine.SetTouches(new Touch { position = new Vector2(UnityEngine.Screen.width - 20f, 20f), phase = TouchPhase.Stationary });
				else if (arg == "brake") Engine.SetTouches(new Touch { position = new Vector2(20f, 20f), phase = TouchPhase.Stationary });
				else if (arg == "none") Engine.SetTouches();
				else return false;
				Frames(1);
				return true;
			case "wait":
				if (!Numero(arg, out numero)) return false;
				Engine.Run(numero);
				return true;
		}
		return false;
	}

	static bool Numero(string s, out float valor) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out valor); }

	static bool Clic(float x, float y)
	{
		Engine.Click(x, y);
		Frames(2);
		return true;
	}

	/// <summary>A frame for the command to act, and one to draw what follows.</summary>
	static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.terminado; i++) Engine.Frame();
	}

	/// <summary>What the screen shows and what the stand-ins did since the last look.</summary>
	public static string Screen()
	{
		StringBuilder s = new StringBuilder("-- " + Engine.scene + " --\n");
		foreach (GUIDrawn d in Engine.drawn) s.Append(d).Append('\n');
		foreach (string e in Engine.TakeEvents()) s.Append("* ").Append(e).Append('\n');
		return s.ToString();
	}
}

public static class Program
{
	public static void Main()
	{
		Play.Start("PlayerPrefs.txt");
		Console.WriteLine(Play.help);
		Console.Write(Play.Screen());
		string linea;
		while (!Engine.terminado && (linea = Console.ReadLine()) != null)
		{
			if (linea.Trim() == "quit") break;
			if (linea.Trim().Length == 0) continue;
			Console.WriteLine("> " + linea.Trim());
			try
			{
				if (!Play.Run(linea)) Console.WriteLine("? " + Play.help);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e);
			}
			Console.Write(Play.Screen());
		}
	}
}
