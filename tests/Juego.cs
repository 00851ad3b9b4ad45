using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game started as a person starts it, with PlayerPrefs in memory, driven by the start's commands.</summary>
public static class Juego
{
	/// <summary>As Play.Start; without the store, the billing stand-in doesn't answer.</summary>
	public static void Iniciar(bool tienda = true)
	{
		Engine.Reset();
		LanguageManager.Instance.LoadData();
		UnityEngine.Random.InitState(7);
		com.zenrodex.billing.Billing.storeAvailable = tienda;
		Engine.sceneBuilder = Scenes.Build;
		Engine.LoadScene("MainMenu");
		Engine.Frame();
	}

	public static void Click(string texto)
	{
		Assert.True(Play.Find(texto) != null, "no button '" + texto + "' on " + Pantalla());
		Assert.True(Play.Run("click " + texto));
	}

	public static void Run(string comando) { Assert.True(Play.Run(comando), comando); }

	public static string Pantalla() { return string.Join("\n", Engine.drawn.Select(d => d.ToString())); }

	public static bool Muestra(string texto) { return Engine.drawn.Any(d => d.text != null && d.text.Contains(texto)); }

	public static void Ve(string texto) { Assert.True(Muestra(texto), "'" + texto + "' not on " + Pantalla()); }

	/// <summary>
	/// Steers the player's ship as a player tilting the phone would, towards the next gate (or that
	/// far across it), holding accelerate, until the time is up or the race is left.
	/// </summary>
	public static NaveJugador Nave() { return GameObject.Find("NaveJugador").GetComponent<NaveJugador>(); }

	/// <summary>From the main menu to the race of that track, the countdown over.</summary>
	public static void Correr(string pista)
	{
		Click("Start Game");
		Click("Start Race");
		Click(pista);
		Click("GO!");
		Run("wait 3.5");
		Run("wait 4");
	}

	public static void Pilotar(float segundos, float desvio = 0f)
	{
		Run("touch accelerate");
		NaveJugador nave = GameObject.Find("NaveJugador").GetComponent<NaveJugador>();
		RaceManager carrera = GameObject.Find("Race").GetComponent<RaceManager>();
		int numWaypoints = Escenario.Instance.getNumWaypoints();
		for (float t = 0; t < segundos && Engine.scene != "Hangar"; t += 0.1f)
		{
			int wp = nave.getUltimoWP() + 1;
			if (wp > numWaypoints) wp = 0;
			Vector3 camino = carrera.getWaypoint(wp).transform.TransformPoint(new Vector3(desvio, 0f, 0f)) - nave.transform.position;
			Vector3 delante = nave.transform.TransformDirection(new Vector3(-1f, 0f, 0f));
			float angulo = Vector3.Angle(delante, camino) * (Vector3.Cross(delante, camino).y >= 0 ? 1 : -1);
			Engine.SetAcceleration(new Vector3((float)Math.Sin(angulo * Math.PI / 180), 0f, -(float)Math.Cos(angulo * Math.PI / 180)));
			Engine.Run(0.1f);
		}
	}
}
