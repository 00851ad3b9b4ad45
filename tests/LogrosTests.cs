/*
 * Tests Logros on its own after Engine.Reset, loading it with a victory count and with saved
 * per-track flags.
 */
using UnityEngine;
using Xunit;

/// <summary>The thresholds of the general achievements and how the track flags are kept.</summary>
public class LogrosTests
{
	[Fact]
	public void LosLogrosDeVictoriasSeGananAlLlegarACadaUmbral()
	{
		Engine.Reset();
		Logros logros = new Logros();
		string[] nombres = { "Winner", "Champion", "Idol", "Legend", "Racing God" };
		int[] umbrales = { 1, 10, 50, 100, 150 };
		for (int i = 0; i < nombres.Length; i++)
		{
			// A count one short of each threshold leaves that achievement unearned, and the
			// threshold itself earns it, e.g. 9 and 10 for Champion.
			logros.cargarLogros(umbrales[i] - 1);
			Assert.False(logros.getLogro(0, nombres[i]), nombres[i]);
			logros.cargarLogros(umbrales[i]);
			Assert.True(logros.getLogro(0, nombres[i]), nombres[i]);
		}
		Assert.Contains("150", logros.getDescripcion(0, "Racing God"));
	}

	[Fact]
	public void LosMeritosPidenLosOchoCircuitosYNadaSePierde()
	{
		Engine.Reset();
		// Seven tracks with a victory and a lap record earn Fast! but not Trophy Collector or
		// Faster!, which the eighth track then earns.
		for (int i = 1; i <= 7; i++)
		{
			PlayerPrefs.SetInt("Victory" + i, 1);
			PlayerPrefs.SetInt("Lap Record" + i, 1);
		}
		PlayerPrefs.SetInt("Hall of Fame", 1);
		Logros logros = new Logros();
		logros.cargarLogros(7);
		Assert.False(logros.getLogro(0, "Trophy Collector"));
		Assert.True(logros.getLogro(0, "Fast!"));
		Assert.False(logros.getLogro(0, "Faster!"));
		Assert.True(logros.getLogro(0, "Hall of Fame"));

		logros.setLogros(8, 8, true, true, true, false, false, false, true);
		// The second call, with false flags, takes nothing away, and guardarLogros saves track 8's
		// podium, so a new instance loaded with 8 sees it.
		logros.setLogros(8, 8, false, false, false, false, false, false, true);
		Assert.True(logros.getLogro(8, "Victory"));
		Assert.True(logros.getLogro(0, "Trophy Collector"));
		Assert.True(logros.getLogro(0, "Faster!"));
		Assert.False(logros.getLogro(0, "The Fastest!"));

		logros.guardarLogros();
		Logros otra = new Logros();
		otra.cargarLogros(8);
		Assert.True(otra.getLogro(8, "Podium"));
		Assert.True(otra.getLogro(0, "Trophy Collector"));
	}
}
