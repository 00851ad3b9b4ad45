/*
 * Checks the main menu, options, help and ad-removal screens through drawn elements, recorded
 * engine events and saved values. Engine.TakeEvents returns the events so far and empties them, so
 * tests call it just before an action to see only what that action causes. Aviso reads the text
 * drawn in the Aviso style, and it is null when no notice is up.
 */
using System.Linq;
using com.zenrodex.admob;
using com.zenrodex.billing;
using UnityEngine;
using Xunit;

public class MenuTests
{
	const string preguntaSalir = "Do you really want to quit?";

	static string Aviso() { return Engine.drawn.Where(d => d.style == "Aviso").Select(d => d.text).FirstOrDefault(); }

	static GUIDrawn Slider() { return Engine.drawn.First(d => d.kind == "Slider"); }

	[Fact]
	public void MenuPrincipalMuestraBannerEnlacesYGiftizYAbreElHangar()
	{
		Juego.Iniciar();
		var eventos = Engine.TakeEvents();
		Assert.Contains("ad shown", eventos);
		Assert.Contains("banner shown", eventos);
		// Starting the game records an ad and a banner, and opening the hangar hides the banner.
		Assert.True(AdMob.bannerVisible);

		Juego.Click("Rate Game");
		Assert.Contains(Engine.TakeEvents(), e => e.StartsWith("page opened: http://play.google.com/store/apps/details?id="));
		Juego.Click("Like!");
		Assert.Contains(Engine.TakeEvents(), e => e.StartsWith("page opened: https://www.facebook.com/"));

		// The button's texture follows the Giftiz state: a completed mission puts a badge on it.
		Assert.NotNull(Play.Find("<Giftiz>"));
		// Completing the mission swaps the button's texture for the badge after a short wait, and
		// opening the wall swaps it back.
		GiftizBinding.missionComplete();
		Juego.Run("wait 0.02");
		Assert.Null(Play.Find("<Giftiz>"));
		Juego.Click("<GiftizBadge>");
		Assert.Contains("Giftiz wall opened", Engine.TakeEvents());
		Assert.NotNull(Play.Find("<Giftiz>"));

		Juego.Click("Start Game");
		Assert.Equal("Hangar", Engine.scene);
		Assert.False(AdMob.bannerVisible);
	}

	[Fact]
	public void EscapePreguntaSiSalirYSiMuestraUnAnuncioYCierraElJuego()
	{
		Juego.Iniciar();
		Juego.Run("key escape");
		Assert.Equal(preguntaSalir, Aviso());
		Juego.Click("NO");
		Assert.Null(Aviso());
		Assert.NotNull(Play.Find("Start Game"));

		Juego.Run("key escape");
		Engine.TakeEvents();
		Juego.Click("YES");
		// Quitting waits: one second after YES the game still runs, and after two it has ended,
		// with the events in the order ad, billing closed, quit.
		Juego.Run("wait 1");
		Assert.False(Engine.terminado);
		Juego.Run("wait 1");
		Assert.True(Engine.terminado);
		string[] salida = { "ad shown", "billing closed", "application quit" };
		Assert.Equal(salida, Engine.TakeEvents().Where(salida.Contains));
	}

	[Fact]
	public void OpcionesCambianDetalleVibracionFiltradoYGuardanLaSensibilidadAlAceptar()
	{
		Juego.Iniciar();
		Juego.Click("Options");
		Juego.Ve("Graphics Detail: High");
		Juego.Click("Graphics Detail");
		Juego.Ve("Graphics Detail: Medium");
		Juego.Click("Graphics Detail");
		Juego.Ve("Graphics Detail: Low");
		// Low saves quality 0 at once, and vibration also saves on each click.
		Assert.Equal(0, PlayerPrefs.GetInt("Quality"));

		Juego.Ve("Accelerometer Filtering: Off");
		Juego.Click("Accelerometer Filtering");
		Juego.Ve("Accelerometer Filtering: On");
		Juego.Click("Accelerometer Filtering");
		Juego.Ve("Accelerometer Filtering: Off");

		Juego.Ve("Vibration: Off");
		Juego.Click("Vibration");
		Juego.Ve("Vibration: On");
		Assert.Equal(1, PlayerPrefs.GetInt("Vibrate"));
		Juego.Click("Vibration");
		Juego.Ve("Vibration: Off");
		Assert.Equal(0, PlayerPrefs.GetInt("Vibrate"));

		// Half way along the slider (0.5 to 2.0) is 1.25; it is saved only on OK.
		GUIDrawn s = Slider();
		// Clicking the middle of the slider gives 0.5 + 0.5 × 1.5 = 1.25; the -1 default comes
		// back until OK saves it.
		Juego.Run("clickat " + (s.rect.x + s.rect.width / 2f) + " " + (s.rect.y + s.rect.height / 2f));
		Assert.Equal("1.25", Slider().text);
		Assert.Equal(-1f, PlayerPrefs.GetFloat("Sensitivity", -1f));
		Juego.Click("OK");
		Assert.Equal(1.25f, PlayerPrefs.GetFloat("Sensitivity"), 2);
		Assert.NotNull(Play.Find("Start Game"));

		// Kept: the options open again as they were left; the detail goes round to High.
		Juego.Click("Options");
		Juego.Ve("Graphics Detail: Low");
		Assert.Equal(0, DetailManager.Instance.GetQuality());
		Assert.Equal("1.25", Slider().text);
		// From Low, the next click goes round to High, which is quality 2.
		Juego.Click("Graphics Detail");
		Juego.Ve("Graphics Detail: High");
		Assert.Equal(2, DetailManager.Instance.GetQuality());
	}

	[Fact]
	public void IdiomaEspanolSeVeEnMenuAyudaYTiendaYVuelveAlIngles()
	{
		Juego.Iniciar();
		Juego.Click("Options");
		Juego.Ve("Language: English");
		Juego.Click("Language");
		// One Language click switches to Spanish; menus, help and ship descriptions follow it, and
		// a second click brings English back.
		Juego.Ve("Idioma: Español");
		Juego.Click("Aceptar");
		Juego.Ve("Empezar partida");
		Assert.False(Juego.Muestra("Start Game"));

		Juego.Click("Ayuda");
		Juego.Ve("Pantalla principal");
		Juego.Ve("Este es el hangar, donde te preparas para cada carrera.");
		Juego.Click("Volver");

		Juego.Click("Empezar partida");
		Juego.Click("Comprar naves");
		Juego.Ve("Una nave ligera de entrenamiento.");
		Assert.False(Juego.Muestra("A light training ship"));
		// Two Escapes close the shop panel and ask to quit, and SÍ leads back to the main menu.
		Juego.Run("key escape");
		Juego.Run("key escape");
		Juego.Click("SÍ");

		Juego.Click("Opciones");
		Juego.Click("Idioma");
		Juego.Ve("Language: English");
		Juego.Click("OK");
		Juego.Ve("Start Game");
		Juego.Ve("Help");
		Assert.False(Juego.Muestra("Empezar partida"));
	}

	[Fact]
	public void QuitarAnunciosMuestraLaCompraYElRechazoDeLaTienda()
	{
		Juego.Iniciar();
		Juego.Run("wait 0.1");
		Juego.Click("Remove ADS");
		Assert.False(AdMob.bannerVisible);
		Juego.Ve("Remove all the ads from the game with a single in-app purchase of 0.70 EUR.");
		// The purchase answers with a failure, so the notice says the ads stay, Adon isn't set to
		// the checked value, and the button and banner come back.
		Juego.Click("OK (0.70 EUR)");
		Juego.Ve("The purchase failed or was cancelled. The ads have not been removed.");
		Juego.Click("OK");
		Assert.NotEqual(141276, PlayerPrefs.GetInt("Adon"));
		Assert.NotNull(Play.Find("Remove ADS"));
		Assert.True(AdMob.bannerVisible);
	}

	[Fact]
	public void QuitarAnunciosSinBillingAvisaQueNoHayServicio()
	{
		// Without the store, the button shows only the unavailable notice, with no price button.
		Juego.Iniciar(false);

		Juego.Run("wait 0.1");
		Juego.Click("Remove ADS");
		Assert.Equal("The billing service is not available. Please try again later.", Aviso());
		Assert.False(Juego.Muestra("OK (0.70 EUR)"));
		Juego.Click("OK");
		Assert.Null(Aviso());
		Assert.NotNull(Play.Find("Start Game"));
	}

	[Fact]
	public void AyudaRecorreSusDiezPaginasEnAnilloYVuelveAlMenu()
	{
		Juego.Iniciar();
		Juego.Click("Help");
		Assert.Equal("Help", Engine.scene);
		string Titulo() => Engine.drawn.First(d => d.kind == "Box").text;
		Assert.Equal("Main Screen", Titulo());
		Juego.Ve("This is the hangar, where you get ready for each race.");

		// The pages form a ring: Previous from the first page shows the About page, and ten Next
		// clicks come back to Main Screen.
		Juego.Click("Previous");
		Assert.StartsWith("About ", Titulo());
		Juego.Click("Next");
		Assert.Equal("Main Screen", Titulo());
		string[] paginas = { "Credits", "Popularity", "Achievements", "Your Ships", "The Race", "The Race",
			"The controls", "Rewards", "About ", "Main Screen" };
		foreach (string pagina in paginas)
		{
			Juego.Click("Next");
			Assert.StartsWith(pagina, Titulo());
		}

		Juego.Click("Back");
		Assert.Equal("MainMenu", Engine.scene);

		Juego.Click("Help");
		// Escape on the help screen also asks to quit, and right after YES the scene is MainMenu.
		Juego.Run("key escape");
		Assert.Equal(preguntaSalir, Aviso());
		Juego.Click("YES");
		Assert.Equal("MainMenu", Engine.scene);
	}
}
