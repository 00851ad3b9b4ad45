// The start's part of Unity's work: it builds each scene that the game loads by name
// (Application.LoadLevel) with the objects that the scripts find by name and the public fields that
// they use, as Unity's editor would have saved them. Art and sound are blank, named placeholders.
using System;
using UnityEngine;

public static class Scenes
{
	static Texture2D Textura(string nombre) { return new Texture2D(1, 1) { name = nombre }; }
	static AudioClip Sonido(string nombre) { return new AudioClip(nombre, 0.5f); }
	static GUISkin Skin(string nombre) { return new GUISkin { name = nombre }; }

	public static void Build(string name)
	{
		switch (name)
		{
			case "MainMenu": MainMenu(); break;
			case "Help": Help(); break;
			case "Hangar": Hangar(); break;
			case "ShipShop": ShipShop(); break;
			default:
				if (name != Escenario.Instance.getNombreScene())
					throw new ArgumentException("No scene named " + name);
				Race(Escenario.Instance.getNumWaypoints());
				break;
		}
	}

	/// <summary>A screen's object: its script, an AudioSource for the button sound, and Manager's fields.</summary>
	static T Pantalla<T>(string nombre) where T : Manager
	{
		GameObject go = new GameObject(nombre);
		go.AddComponent<AudioSource>();
		T m = go.AddComponent<T>();
		m.fuentes = new Font[5];
		for (int i = 0; i < 5; i++) m.fuentes[i] = new Font("Font" + i);
		m.fontSizes = new int[] { 12, 14, 18, 22, 28 };
		m.sonidoBotones = Sonido("Button");
		m.progressBackground = Textura("ProgressBackground");
		m.progressForeground = Textura("ProgressForeground");
		return m;
	}

	static void MainMenu()
	{
		// The ad and billing objects are kept across scenes: a return to the menu doesn't make them again.
		if (GameObject.Find("AdMob") == null)
			new GameObject("AdMob").AddComponent<AdMobController>();
		if (GameObject.Find("Billing") == null)
			new GameObject("Billing").AddComponent<BillingController>().m_AdMobController = GameObject.Find("AdMob");
		MainMenu menu = Pantalla<MainMenu>("Menu");
		menu.skinInterfaz = Skin("Interface");
		menu.skinVentanas = Skin("Windows");
		menu.texturaFondo = Textura("Background");
		menu.texturaTitulo = Textura("Title");
		menu.fuenteBotonesRate = new Font("RateFont");
		menu.m_GiftizTextureInvisible = Textura("GiftizInvisible");
		menu.m_GiftizTextureNaked = Textura("Giftiz");
		menu.m_GiftizTextureBadge = Textura("GiftizBadge");
		menu.m_GiftizTextureWarning = Textura("GiftizWarning");
	}

	static void Help()
	{
		Help ayuda = Pantalla<Help>("Help");
		ayuda.skinInterfaz = Skin("Interface");
		ayuda.texturasPasos = new Texture[] { Textura("HelpMenu"), Textura("HelpRace"), Textura("HelpAbout") };
	}

	static void Hangar()
	{
		HangarManager hangar = Pantalla<HangarManager>("Hangar");
		hangar.skinInterfaz = Skin("Interface");
		hangar.puertaIzquierda = new GameObject("LeftDoor");
		hangar.puertaDerecha = new GameObject("RightDoor");
		hangar.audioNave = new GameObject("ShipSound").AddComponent<AudioSource>();
		hangar.texturasEscenarios = new Texture[8];
		for (int i = 0; i < 8; i++) hangar.texturasEscenarios[i] = Textura("Track" + (i + 1));
		hangar.texturaVictorias = Textura("Victories");
		hangar.texturaMerits = Textura("Merits");
	}

	static void ShipShop()
	{
		ShopManager tienda = Pantalla<ShopManager>("Shop");
		tienda.skinInterfaz = Skin("Interface");
		tienda.rttTienda = Textura("ShopView");
	}

	/// <summary>Radius of a track's loop: its gates stand about 250 apart, on a circle no ship turns too slowly for.</summary>
	public static float Radio(int numWaypoints) { return Math.Max(320f, 40f * (numWaypoints + 1)); }

	/// <summary>
	/// A track's race scene: gates WP0 to WPn on a closed loop, each turned so that its local -Y
	/// points along the track and its local X across it; WP0 on the start line at the origin, the
	/// track running towards +Z through it.
	/// </summary>
	static void Race(int numWaypoints)
	{
		GameObject nave = new GameObject("NaveJugador");
		nave.AddComponent<AudioSource>();
		nave.AddComponent<NaveJugador>();
		new GameObject("ElementosMoviles").transform.parent = nave.transform;
		GameObject camara = new GameObject("Main Camera");
		camara.transform.parent = nave.transform;
		camara.transform.localPosition = new Vector3(60f, 20f, 0f);

		float radio = Radio(numWaypoints);
		for (int i = 0; i <= numWaypoints; i++)
		{
			double angulo = 2.0 * Math.PI * i / (numWaypoints + 1);
			GameObject wp = new GameObject("WP" + i);
			wp.transform.position = new Vector3(radio - radio * (float)Math.Cos(angulo), 0f, radio * (float)Math.Sin(angulo));
			wp.transform.rotation = Quaternion.Euler(270f, (float)(angulo * 180.0 / Math.PI), 0f);
		}

		GameObject circuito = new GameObject("Circuit");
		RaceManager carrera = Pantalla<RaceManager>("Race");
		carrera.skinCarrera = Skin("Race");
		carrera.skinResumen = Skin("Summary");
		carrera.texturasCuenta = new Texture[] { Textura("Count1"), Textura("Count2"), Textura("Count3") };
		carrera.bipCuenta = Sonido("Beep");
		carrera.bipGo = Sonido("BeepGo");
		carrera.texturaAcelerar = Textura("Accelerate");
		carrera.texturaDecelerar = Textura("Brake");
		carrera.texturaBoosterLleno = Textura("BoosterCharging");
		carrera.texturaBoosterVacio = Textura("Booster");
		carrera.texturaBoosterCompleto = Textura("BoosterReady");
		carrera.progressBackgroundTexture = new GameObject("SpeedBarBackground").AddComponent<GUITexture>();
		carrera.progressForegroundTexture = new GameObject("SpeedBarForeground").AddComponent<GUITexture>();
		carrera.goCircuito = circuito;
		carrera.mallaCircuito = circuito.AddComponent<MeshFilter>();
		carrera.sonidoColision = Sonido("Collision");
		carrera.sonidoPuerta = Sonido("Gate");
		carrera.sonidoFalloPuerta = Sonido("GateMissed");
		carrera.progressAumentar = Textura("ProgressUp");
		carrera.progressDecrementar = Textura("ProgressDown");

		// Scenery that the graphics detail acts on.
		GameObject rocas = new GameObject("Rocks");
		rocas.AddComponent<Renderer>();
		rocas.AddComponent<OcultarElemento>().nivelDetalle = 2;
		GameObject asteroides = new GameObject("Asteroids");
		asteroides.AddComponent<Renderer>();
		asteroides.AddComponent<OcultarElemento>().nivelDetalle = 1;
		GameObject mar = new GameObject("Sea");
		mar.AddComponent<Renderer>();
		SimularMar simular = mar.AddComponent<SimularMar>();
		simular.nivelDetalle = 2;
		simular.velocidadMarX = 0.05f;
		simular.velocidadMarY = 0.02f;
		GameObject planeta = new GameObject("Planet");
		planeta.AddComponent<Renderer>().material = new Material("Planet");
		planeta.AddComponent<EuropaCambioMaterial>().materialLow = new Material("PlanetLow");
	}
}
