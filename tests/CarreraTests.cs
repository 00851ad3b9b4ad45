using UnityEngine;
using Xunit;

public class CarreraTests
{
	[Fact]
	public void UnaCarreraCompletaPagaYGuardaLosRecords()
	{
		Juego.Iniciar();
		Juego.Click("Start Game");
		Juego.Click("Start Race");
		Juego.Click("Track1");
		Juego.Click("GO!");
		Juego.Run("wait 3.5");
		Assert.Equal("Luna", Engine.scene);
		Juego.Ve("READY!");
		Juego.Run("wait 4");
		Juego.Pilotar(200);
		Juego.Ve("Race report");
		System.Console.WriteLine(Juego.Pantalla());
	}
}
