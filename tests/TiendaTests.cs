/*
 * Drives the game's menus through Juego and reads back what Engine recorded as drawn: Aviso gives
 * the warning dialog's text, Nave looks for a ship's name box and Barras collects the stat bar
 * widths. One test walks the eight models in the ship shop, and the other buys a ship and checks
 * that it is still owned back in the hangar.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TiendaTests
{
	static string Aviso() { return Engine.drawn.Where(d => d.style == "Aviso").Select(d => d.text).FirstOrDefault(); }

	static bool Nave(string nombre) { return Engine.drawn.Any(d => d.kind == "Box" && d.text == nombre); }

	/// <summary>The widths of the ship's four stat bars: speed, acceleration, steering, aerodynamics.</summary>
	static float[] Barras()
	{
		// Only foreground bars to the right of x = 100 are kept, and the test expects exactly four
		// of them.
		return Engine.drawn.Where(d => d.text == "<ProgressForeground>" && d.rect.x > 100).Select(d => d.rect.width).ToArray();
	}

	[Fact]
	public void TiendaMuestraLosOchoModelosConSusDatosYEscapeVuelveAlHangar()
	{
		Juego.Iniciar();
		Juego.Click("Start Game");
		Juego.Click("Buy ships");
		Assert.Equal("ShipShop", Engine.scene);

		string[] nombres = { "Sparrow", "Kestrel", "Hornet", "Osprey", "Condor", "Phoenix", "Valkyrie", "Nova" };
		string[] costes = { "0", "2,500", "7,000", "15,000", "30,000", "55,000", "100,000", "200,000" };
		float[] anteriores = { 0f, 0f, 0f, 0f };
		for (int i = 0; i < 8; i++)
		{
			// The first model is shown on entry, so only the later ones need a click.
			if (i > 0) Juego.Click(">");
			Assert.True(Nave(nombres[i]), nombres[i] + " not on " + Juego.Pantalla());
			Juego.Ve("Cost: " + costes[i] + " Credits.");
			// Each model is better than the one before in every stat.
			float[] barras = Barras();
			Assert.Equal(4, barras.Length);
			for (int b = 0; b < 4; b++)
				Assert.True(barras[b] > anteriores[b], nombres[i] + " bar " + b + ": " + barras[b] + " <= " + anteriores[b]);
			anteriores = barras;
		}
		Juego.Ve("The best ship money can buy.");
		// At the last model > does not wrap: Nova stays, and < steps back to Valkyrie.
		Juego.Click(">");
		Assert.True(Nave("Nova"));
		Juego.Click("<");
		Assert.True(Nave("Valkyrie"));

		Juego.Run("key escape");
		Assert.Equal("Hangar", Engine.scene);
	}

	[Fact]
	public void ComprarNaveSoloSiNoLaTieneYLeLleganLosCreditosYQuedaGuardada()
	{
		Juego.Iniciar();
		// Credits are written before Start Game so the hangar reads 3000 when it loads.
		PlayerPrefs.SetInt("Credits", 3000);
		Juego.Click("Start Game");
		Juego.Ve("Credits: 3000");
		Juego.Click("Buy ships");

		Juego.Click("Buy Ship");
		Assert.Equal("You already have this ship", Aviso());
		Juego.Click("OK");
		Assert.Null(Aviso());

		Juego.Click(">");
		Assert.True(Nave("Kestrel"));
		Assert.False(Juego.Muestra("You already have this ship"));
		// Kestrel costs 2,500, so 3000 leaves 500, no dialog opens, and its label changes to the
		// owned message.
		Juego.Click("Buy Ship");
		Assert.Null(Aviso());
		Juego.Ve("Credits: 500");
		Juego.Ve("You already have this ship");

		Juego.Click(">");
		// Hornet at 7,000 is more than the 500 left, so the purchase is refused and the credits
		// are unchanged.
		Juego.Click("Buy Ship");
		Assert.Equal("You don't have enough credits", Aviso());
		Juego.Click("OK");
		Juego.Ve("Credits: 500");

		// Back to the hangar, whose Start loads the player again from PlayerPrefs.
		Juego.Click("Back");
		Assert.Equal("Hangar", Engine.scene);
		Juego.Ve("Credits: 500");
		Assert.True(Nave("Sparrow"));
		Juego.Click(">");
		Assert.True(Nave("Kestrel"), Juego.Pantalla());
	}
}
