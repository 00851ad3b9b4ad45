/*
 * Plays whole races through the menus and the race scene, checking what is drawn, what is saved
 * and the state of scene objects. Each test calls Juego.Iniciar first, then sets PlayerPrefs
 * before the scene that reads them loads. Juego.Correr reaches a race with the countdown over, and
 * Juego.Pilotar steers toward the gates in 0.1 second steps, so the later checks rest on the
 * random seed that Juego.Iniciar fixes.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CarreraTests
{
	/// <summary>A saved player with model 2 fully upgraded, one point short of a new rank.</summary>
	static void JugadorGuardado()
	{
		PlayerPrefs.SetInt("Ships", 1);
		PlayerPrefs.SetInt("Ship0Model", 2);
		PlayerPrefs.SetInt("Ship0Power", 3);
		PlayerPrefs.SetInt("Ship0Gyroscopes", 3);
		PlayerPrefs.SetInt("Ship0Turbo", 3);
		// At 99 popularity, the +5.0 the full race adds passes 100 and brings the NEW RANK screen.
		PlayerPrefs.SetFloat("Popularity", 99f);
	}

	[Fact]
	public void AlRangoMaximoLaPopularidadLlenaLlevaAlSalonDeLaFama()
	{
		Juego.Iniciar();
		JugadorGuardado();
		// At the top rank a full bar leads to the hall of fame instead of a new rank, and it is
		// saved as 1 under that key.
		PlayerPrefs.SetInt("Level", Jugador.max_level);
		PlayerPrefs.SetFloat("Popularity", 99.9f);
		Juego.Correr("Track1");
		Juego.Pilotar(240f);
		Juego.Click("Continue");
		Juego.Ve("HALL OF FAME!");
		Juego.Click("Continue");
		Assert.Equal("Hangar", Engine.scene);
		Juego.Ve("Rank: Master");
		Assert.Equal(1, PlayerPrefs.GetInt("Hall of Fame"));
	}

	[Fact]
	public void UnaCarreraDeLaSalidaAlInformeYDeVueltaAlHangar()
	{
		Juego.Iniciar();
		JugadorGuardado();
		Juego.Click("Start Game");
		Juego.Click("Start Race");
		Juego.Click("Track1");
		Juego.Click("GO!");
		Juego.Run("wait 3.5");
		Assert.Equal("Luna", Engine.scene);
		Juego.Ve("READY!");
		Juego.Run("wait 1.5");
		Juego.Ve("<Count3>");
		NaveMaquina[] rivales = Enumerable.Range(1, 5).Select(i => GameObject.Find("Nave" + i).GetComponent<NaveMaquina>()).ToArray();
		Assert.All(rivales, Assert.NotNull);
		// Off the gate's line at rest, the computer ships set off forward, not backward.
		for (float t = 0f; t < 2.49f; t += Engine.step)
		{
			Engine.Frame();
			// Local -X is the ship's forward, as Juego.Pilotar also takes it; a negative dot
			// product on any countdown frame would mean a rival moving backward.
			Assert.All(rivales, n => Assert.True(Vector3.Dot(n.rigidbody.velocity, n.transform.TransformDirection(new Vector3(-1f, 0f, 0f))) >= 0f));
		}
		Juego.Ve("GO!");
		// The map's track ribbon is 80 wide, with the gates at ground level.
		Mesh mapa = GameObject.Find("Race").GetComponent<RaceManager>().mallaCircuito.mesh;
		Assert.Equal(80f, (mapa.vertices[1] - mapa.vertices[0]).magnitude, 1);

		// Forty seconds must finish the first lap, and the sector place label then ends in the
		// English ordinal suffix.
		Juego.Pilotar(40f);
		Juego.Ve("Lap: 2/3");
		Juego.Ve("Lap time: ");
		Juego.Ve("th ");
		Juego.Pilotar(200f);

		Juego.Ve("Race report");
		Juego.Ve("Final position: 4");
		Juego.Ve("Penalties: 0 seconds");
		Juego.Ve("New Lap Record: 100 credits.");
		// From the starting 1000 credits, these 330 give the 1330 shown in the hangar.
		Juego.Ve("Total rewards: 330 credits.");
		Juego.Run("wait 3");
		Juego.Ve("Popularity: +5.0%");
		Juego.Click("Continue");
		Juego.Ve("NEW RANK!");
		Juego.Click("Continue");

		Assert.Equal("Hangar", Engine.scene);
		Juego.Ve("Credits: 1330");
		Juego.Ve("Rank: Amateur");
		Juego.Click("Start Race");
		Juego.Ve("Best lap time: 00:");
		Juego.Ve("Best race time: 01:");
		Assert.True(PlayerPrefs.GetInt("Lap Record1") > 0 && PlayerPrefs.GetInt("Race Record1") > 0);
	}

	[Fact]
	public void UnaPuertaFalladaPenalizaYLasPuertasCambianDeColor()
	{
		Juego.Iniciar();
		Juego.Correr("Track1");
		NaveJugador nave = Juego.Nave();
		// The ship aims 70 units across the gates, in 0.1 second steps and at most 200 of them,
		// until some gate counts as passed.
		for (int i = 0; i < 200 && nave.getUltimoWP() < 0; i++)
			Juego.Pilotar(0.1f, 70f);
		Juego.Ve("Missed a Waypoint!\n3 seconds penalty");
		Assert.True(nave.getSancionWP(1, 0));
		// The second material of a gate mesh carries its colour: red for the missed gate 0, green
		// for gate 1.
		Material puerta0 = GameObject.Find("WPMesh0").renderer.materials[1];
		Material puerta1 = GameObject.Find("WPMesh1").renderer.materials[1];
		Assert.Equal(Color.red, puerta0.color);
		Assert.Equal(Color.green, puerta1.color);

		// Back on line, the ship reaches gate 1 with no penalty there, and the notice is gone.
		Juego.Pilotar(5f);
		Assert.Equal(1, nave.getUltimoWP());
		Assert.False(nave.getSancionWP(1, 1));
		Assert.False(Juego.Muestra("Missed a Waypoint!"));
	}

	[Fact]
	public void ElBoosterAceleraYEscapePreguntaAntesDeVolverAlHangar()
	{
		Juego.Iniciar();
		Juego.Correr("Track1");
		NaveJugador nave = Juego.Nave();
		Juego.Pilotar(12f);
		// Twelve seconds at full throttle reach the normal top speed, which the boost must exceed;
		// five seconds after the press the boost is spent and can't be used again.
		float tope = nave.getMaxVelocidad();
		Juego.Click("<Booster>");
		Assert.True(nave.usandoBooster());
		Juego.Pilotar(3f);
		Assert.True(nave.getVelocidadReal() > tope);
		Juego.Pilotar(2f);
		Assert.False(nave.usandoBooster());
		Assert.False(nave.puedeUsarBooster());

		Juego.Run("key escape");
		Juego.Click("NO");
		Assert.Equal("Luna", Engine.scene);
		Juego.Run("key escape");
		// The events are drained here, so the ad checked after YES can only come from leaving the
		// race.
		Engine.TakeEvents();
		Juego.Click("YES");
		Assert.Equal("Hangar", Engine.scene);
		Assert.Contains("ad shown", Engine.TakeEvents());
	}

	[Fact]
	public void UnChoqueSuenaYVibraSoloConLaVibracionPuesta()
	{
		foreach (int vibrar in new[] { 1, 0 })
		{
			Juego.Iniciar();
			PlayerPrefs.SetInt("Vibrate", vibrar);
			Juego.Correr("Track1");
			Juego.Run("wait 1");
			Assert.False(GameObject.Find("Race").GetComponent<AudioSource>().isPlaying);
			NaveJugador nave = Juego.Nave();
			GameObject rival = GameObject.Find("Nave1");
			// Ten units ahead along the forward axis puts the rival into the ship; one frame later
			// the sound plays, and vibration is reported only with Vibrate at 1.
			rival.transform.position = nave.transform.position + nave.transform.TransformDirection(new Vector3(-10f, 0f, 0f));
			Engine.TakeEvents();
			Engine.Frame();
			Assert.True(GameObject.Find("Race").GetComponent<AudioSource>().isPlaying);
			Assert.Equal(vibrar == 1, Engine.TakeEvents().Contains("vibration"));
		}
	}

	[Fact]
	public void ElDetalleGraficoActuaEnLaCarrera()
	{
		foreach (string calidad in new[] { "High", "Low" })
		{
			Juego.Iniciar();
			Juego.Click("Options");
			// Each click moves the detail one step round High, Medium, Low, so the loop reaches
			// the wanted setting.
			while (!Juego.Muestra("Graphics Detail: " + calidad))
				Juego.Click("Graphics Detail");
			Juego.Click("OK");
			Juego.Correr("Track1");
			bool alta = calidad == "High";
			Assert.Equal(alta, GameObject.Find("Rocks").renderer.enabled);
			Assert.Equal(alta, GameObject.Find("Asteroids").renderer.enabled);
			Assert.Equal(alta ? "Planet" : "PlanetLow", GameObject.Find("Planet").renderer.material.name);
			Assert.Equal(alta ? "Nave1" : "Nave1Low", GameObject.Find("spaceship0").renderer.material.name);
			Assert.Equal(alta ? "Nave2" : "Nave2Low", GameObject.Find("spaceship1").renderer.material.name);
			Material mar = GameObject.Find("Sea").renderer.material;
			Vector2 antes = mar.GetTextureOffset("_MainTex");
			Juego.Run("wait 1");
			Assert.True(mar.GetTextureOffset("_MainTex").x > antes.x);
		}
	}

	[Fact]
	public void LaSensibilidadDeLasOpcionesCambiaElGiroDeLaNave()
	{
		float[] giros = new float[2];
		for (int i = 0; i < 2; i++)
		{
			Juego.Iniciar();
			Juego.Click("Options");
			GUIDrawn slider = Play.Find("1.00");
			// Clicking at 10% and 90% of the slider's width sets about 0.65 and 1.85 on its 0.5 to
			// 2.0 range.
			Juego.Run("clickat " + (slider.rect.x + (i == 0 ? 0.1f : 0.9f) * slider.rect.width) + " " + (slider.rect.y + 1));
			Juego.Click("OK");
			Juego.Correr("Track1");
			Juego.Run("touch accelerate");
			Juego.Run("wait 2");
			float antes = Juego.Nave().transform.eulerAngles.y;
			Juego.Run("tilt 10");
			Juego.Run("wait 1");
			giros[i] = Juego.Nave().transform.eulerAngles.y - antes;
		}
		// For the same one-second tilt, the higher sensitivity must turn the ship more than twice
		// as far.
		Assert.True(giros[0] > 0f && giros[1] > 2f * giros[0], giros[0] + " " + giros[1]);
	}

	[Fact]
	public void EnEspanolElPuestoDelSectorSeEscribeConOrdinal()
	{
		Juego.Iniciar();
		Juego.Click("Options");
		Juego.Click("Language");
		Func<string, string> es = LanguageManager.Instance.ReadKey;
		Juego.Click(es("OK"));
		Juego.Click(es("Start Game"));
		Juego.Click(es("Start Race"));
		Juego.Click("Track1");
		Juego.Click(es("GO!"));
		Juego.Run("wait 7.5");
		Juego.Pilotar(12f);
		// In Spanish the label is a digit from 1 to 6 followed by º, and it never carries the th
		// suffix.
		Assert.Contains(Engine.drawn, d => d.style == "EtiquetaPosSector" && System.Text.RegularExpressions.Regex.IsMatch(d.text, "^[1-6]º "));
		Assert.DoesNotContain(Engine.drawn, d => d.style == "EtiquetaPosSector" && d.text.Contains("th "));
	}
}
