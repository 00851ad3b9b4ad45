/*
 * Checks the hangar screens by what the game draws. The helpers search Engine.drawn for an element
 * of a given kind and exact text, and on failure they dump the screen. Tests set PlayerPrefs after
 * Juego.Iniciar and before Start Game, so the hangar reads them as saved progress.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class HangarTests
{
	static GUIDrawn Dibujo(string kind, string texto)
	{
		GUIDrawn dibujo = Engine.drawn.FirstOrDefault(d => d.kind == kind && d.text == texto);
		Assert.True(dibujo != null, kind + " '" + texto + "' not on " + Juego.Pantalla());
		return dibujo;
	}

	static string Estilo(string boton) { return Dibujo("Button", boton).style; }

	/// <summary>How full the bar under that label is, 0 to 1.</summary>
	static float Relleno(string etiqueta)
	{
		Rect r = Dibujo("Label", etiqueta).rect;
		// The foreground bar shares x and y with the label's rect, and its width over the label's
		// width is the fill, so popularity 50 reads 0.5.
		return Engine.drawn.First(d => d.text == "<ProgressForeground>" && d.rect.x == r.x && d.rect.y == r.y).rect.width / r.width;
	}

	static void SalirYVolver()
	{
		// The first Escape closes an open panel and a later one asks to quit; YES lands on the
		// main menu, and Start Game then reloads the hangar from saved values.
		for (int i = 0; i < 3 && !Juego.Muestra("YES"); i++) Juego.Run("key escape"); // closes the panel, then asks to quit
		Juego.Click("YES");
		Assert.Equal("MainMenu", Engine.scene);
		Juego.Click("Start Game");
	}

	[Fact]
	public void HangarMuestraJugadorYNave()
	{
		Juego.Iniciar();
		PlayerPrefs.SetFloat("Popularity", 50f);
		// The ship's data files are read the same where a comma is the decimal separator.
		CultureInfo cultura = CultureInfo.CurrentCulture;
		// es-ES writes a comma as the decimal separator; the old culture is restored even if the
		// click throws.
		CultureInfo.CurrentCulture = new CultureInfo("es-ES");
		try { Juego.Click("Start Game"); }
		finally { CultureInfo.CurrentCulture = cultura; }
		Assert.Equal("Hangar", Engine.scene);
		Juego.Ve("Credits: 1000");
		Juego.Ve("Rank: Rookie");
		Assert.Equal(0.5f, Relleno("Popularity"), 2);
		Dibujo("Box", "Sparrow");
		// Sparrow's speed bar is 250/557 full, about 0.45, and its aerodynamics bar is 0.4.
		Assert.Equal(250f / 557f, Relleno("Speed"), 2);
		Assert.Equal(1f - 0.6f, Relleno("Aerodynamics"), 2);
		// With a single ship the arrows change nothing.
		Juego.Click(">");
		Juego.Click("<");
		Dibujo("Box", "Sparrow");
	}

	[Fact]
	public void FlechasCambianEntreLasNavesPropias()
	{
		Juego.Iniciar();
		PlayerPrefs.SetInt("Ships", 2);
		PlayerPrefs.SetInt("Ship1Model", 3);
		Juego.Click("Start Game");
		Dibujo("Box", "Sparrow");
		Juego.Click(">");
		Dibujo("Box", "Hornet");
		Assert.Equal(320f / 557f, Relleno("Speed"), 2);
		// Only the selected ship's model is rendered.
		Assert.True(GameObject.Find("Hornet").GetComponent<Renderer>().enabled);
		Assert.False(GameObject.Find("Sparrow").GetComponent<Renderer>().enabled);
		Juego.Click("<");
		Dibujo("Box", "Sparrow");
	}

	[Fact]
	public void MejorarNaveSubeNivelCobraYSeGuarda()
	{
		Juego.Iniciar();
		Juego.Click("Start Game");
		Juego.Click("Improve ship");
		foreach (var (boton, titulo, coste) in new[] { ("Turbo", "Turbo", 150), ("Power", "Power Cells", 110), ("Gyroscopes", "Gyroscopic engines", 100), ("Booster", "Booster", 50) })
		{
			Juego.Click(boton);
			Dibujo("Box", titulo);
			Juego.Ve("Current level: 0\nCost: " + coste + " credits");
		}
		// This raises Booster, the last one selected: 1000 - 50 leaves 950, its next level costs
		// 100, and the level survives leaving and reloading.
		Juego.Click("Next Level");
		Juego.Ve("Credits: 950");
		Juego.Ve("Current level: 1\nCost: 100 credits");
		SalirYVolver();
		Juego.Ve("Credits: 950");
		Juego.Click("Improve ship");
		Juego.Click("Booster");
		Juego.Ve("Current level: 1");
	}

	[Fact]
	public void MejorarNaveHastaElMaximoYSinCreditos()
	{
		Juego.Iniciar();
		Juego.Click("Start Game");
		Juego.Click("Improve ship");
		for (int i = 0; i < 3; i++) Juego.Click("Next Level"); // Turbo: 150 + 300 + 450
		// Turbo's three levels cost 900, leaving 100 credits, and at level 3 the Next Level button
		// is gone.
		Juego.Ve("Current level: 3\nNo more upgrades available for this component.");
		Assert.Null(Play.Find("Next Level"));
		Juego.Ve("Credits: 100");
		Juego.Click("Power");
		Juego.Click("Next Level");
		// Power Cells cost 110 against 100 credits, so nothing is bought and the level stays at 0.
		Juego.Ve("You don't have enough credits");
		Juego.Click("OK");
		Juego.Ve("Credits: 100");
		Juego.Ve("Current level: 0\nCost: 110 credits");
		// With the notice up, Escape closes the panel, then asks to quit; the question still answers.
		Juego.Click("Next Level");
		Juego.Run("key escape");
		Juego.Run("key escape");
		Juego.Click("YES");
		Assert.Equal("MainMenu", Engine.scene);
	}

	[Fact]
	public void LogrosPorCircuitoVictoriasYMeritos()
	{
		Juego.Iniciar();
		PlayerPrefs.SetInt("Podium2", 1);
		PlayerPrefs.SetInt("Victories", 1);
		Juego.Click("Start Game");
		Juego.Click("Achievements");
		string[] logros = { "Podium", "Victory", "Lap Record", "Race Record", "Perfect Lap", "Perfect Race" };
		// Styles are BotonLogroPendiente or BotonLogroConseguido, with Seleccionado added to the
		// selected one, which is why StartsWith is used here.
		Assert.All(logros, l => Assert.StartsWith("BotonLogroPendiente", Estilo(l)));
		Juego.Ve("Finish in the top 3 on this track.");
		Juego.Click("Track2");
		Dibujo("Box", "Mars Canyon");
		// Podium2 saved as 1 marks track 2's podium as earned; selecting another achievement moves
		// the Seleccionado suffix and the description to it.
		Assert.Equal("BotonLogroConseguidoSeleccionado", Estilo("Podium"));
		Juego.Click("Victory");
		Assert.Equal("BotonLogroConseguido", Estilo("Podium"));
		Assert.Equal("BotonLogroPendienteSeleccionado", Estilo("Victory"));
		Juego.Ve("Win a race on this track.");
		Juego.Click("Podium");
		Juego.Ve("Finish in the top 3 on this track.");

		Juego.Click("Victories");
		Assert.Equal("BotonLogroConseguidoSeleccionado", Estilo("Winner"));
		Assert.All(new[] { "Champion", "Idol", "Legend", "Racing God" }, l => Assert.Equal("BotonLogroPendiente", Estilo(l)));
		Juego.Ve("Win a race.\n(Currently 1)");
		Juego.Click("Merits");
		Assert.All(new[] { "Trophy Collector", "Fast!", "Faster!", "The Fastest!", "The Perfect Pilot", "Hall of Fame" }, l => Assert.StartsWith("BotonLogroPendiente", Estilo(l)));
		Juego.Click("Hall of Fame");
		Juego.Ve("Reach 100% popularity at the Master rank.");
	}

	[Fact]
	public void SeleccionarCircuitoMuestraSusDatos()
	{
		Juego.Iniciar();
		PlayerPrefs.SetFloat("BestLap2", 75.5f);
		Juego.Click("Start Game");
		Juego.Click("Start Race");
		Juego.Click("Track2");
		Juego.Ve("Name: Mars Canyon");
		Juego.Ve("Rank: Rookie");
		// 75.5 seconds shows as 01:15.50, in minutes, seconds and hundredths, and an unsaved race
		// time shows a dash.
		Juego.Ve("Best lap time: 01:15.50");
		Juego.Ve("Best race time: -");
		Juego.Ve("Atmospheric density: 20%");
		Juego.Ve("1st place reward: 600 cr.");
		Assert.All(new[] { "Sparrow", "Kestrel", "Hornet" }, n => Dibujo("Label", n));
		Assert.False(Juego.Muestra("Osprey"));
		Juego.Ve("Fly through the red canyons of Mars.");
	}

	[Fact]
	public void GoCompruebaRangoYModeloYLanzaLaCarrera()
	{
		Juego.Iniciar();
		PlayerPrefs.SetInt("Ships", 2);
		PlayerPrefs.SetInt("Ship1Model", 3);
		PlayerPrefs.SetInt("CurrentShip", 1); // Hornet, model 3
		Juego.Click("Start Game");
		Juego.Click("Start Race");
		Juego.Click("Track4"); // rank Amateur
		Juego.Click("GO!");
		// Rank is checked before model: Track4 needs Amateur, and Track1 refuses Hornet, which is
		// model 3.
		Juego.Ve("Your rank is not high enough to compete on this race");
		Juego.Click("OK");
		Juego.Click("Track1"); // up to model 2
		Juego.Click("GO!");
		Juego.Ve("The selected ship model is not allowed in this race");
		Juego.Click("OK");
		Juego.Click("Track2");
		Juego.Click("GO!");
		// The hangar stays for 2.5 seconds after GO!, and the race scene is loaded within one more
		// second.
		Juego.Run("wait 2.5");
		Assert.Equal("Hangar", Engine.scene);
		Juego.Run("wait 1");
		Assert.Equal("Marte", Engine.scene);
		Assert.Equal(2, Escenario.Instance.getIdEscenario());
	}

	[Fact]
	public void SecuenciaSecretaDaCreditosYRangoMaestro()
	{
		Juego.Iniciar();
		Juego.Click("Start Game");
		foreach (string paso in new[] { "Improve ship", "Achievements", "Track4", "Start Race", "Track5" })
			Juego.Click(paso);
		// These five clicks in this order bring up the prompt, and YES sets 10000000 credits and
		// the Master rank.
		Juego.Ve("Truco?");
		Juego.Click("YES");
		Juego.Ve("Credits: 10000000");
		Juego.Ve("Rank: Master");
	}
}
