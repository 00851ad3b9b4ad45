/*
 * Tests the Nave rules on a player ship built by NuevaNave: booster use and recharge, upgrade
 * costs and caps, lap and gate counting, perfect laps and the simulated final time. Each test
 * builds its own ship and drives it only through its public calls, and Pasar moves time forward by
 * calling actualizarBooster once per Time.deltaTime.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules of Nave that a race rests on.</summary>
public class NaveTests
{
	/// <summary>A ship on its own object, model 1, as the race scene holds it, over laps of 5 gates.</summary>
	static NaveJugador NuevaNave(int vueltas = 3)
	{
		Engine.Reset();
		NaveJugador nave = new GameObject("NaveJugador").AddComponent<NaveJugador>();
		ModeloNave modelo = new ModeloNave();
		modelo.cargarModelo(1);
		nave.setModelo(modelo);
		// The 4 here is the last gate index the other tests rely on: gates run from 0 to 4, so one
		// lap takes 5 calls to siguienteWP.
		nave.inicializarNave(vueltas, 0, null, 4, 0f);
		return nave;
	}

	static void Pasar(global::Nave nave, float segundos)
	{
		// The 0.01 s margin keeps float drift from adding a step; with a deltaTime of 0.1, 4.1 s
		// gives t = 0, 0.1 … 4.0, which is 41 calls. A zero deltaTime would never end the loop.
		for (float t = 0f; t < segundos - 0.01f; t += Time.deltaTime)
			nave.actualizarBooster();
	}

	[Fact]
	public void ElBoosterEmpiezaCargadoSeGastaEnCuatroSegundosYVuelveACargarse()
	{
		NaveJugador nave = NuevaNave();
		nave.setNivelBooster(1);
		Assert.Equal(51f, nave.getTiempoCargaBooster(), 3);
		float tope = nave.getMaxVelocidad();
		Assert.True(nave.puedeUsarBooster());

		nave.usarBooster();
		Assert.True(nave.usandoBooster());
		Assert.Equal(1.3f, nave.valorBooster(), 4);
		Assert.Equal(tope * 1.3f, nave.getMaxVelocidad(), 3);
		Pasar(nave, global::Nave.tiempo_uso_booster + 0.1f);
		Assert.False(nave.usandoBooster());
		Assert.Equal(1f, nave.valorBooster());

		// A second use straight after the first finds the booster spent, and it comes back only
		// after the full 51 s of charge: 50 s falls short, 51.2 s is past it.
		nave.usarBooster();
		Assert.False(nave.usandoBooster());
		Pasar(nave, 50f);
		Assert.False(nave.puedeUsarBooster());
		Pasar(nave, 1.2f);
		Assert.True(nave.puedeUsarBooster());
	}

	[Fact]
	public void LasMejorasCuestanMasCadaNivelYTienenTope()
	{
		NaveJugador nave = NuevaNave();
		float aceleracion = nave.getAceleracion();
		int[] costes = new int[4];
		// The loop writes levels 0 to max_nivel_turbo into a 4-slot array, so it expects a top
		// level of 3, where the cost reads -1.
		for (int nivel = 0; nivel <= global::Nave.max_nivel_turbo; nivel++)
		{
			nave.setNivelTurbo(nivel);
			costes[nivel] = nave.getCostTurbo();
		}
		Assert.Equal(new[] { 150, 300, 450, -1 }, costes);
		nave.setNivelTurbo(global::Nave.max_nivel_turbo + 1);
		Assert.Equal(global::Nave.max_nivel_turbo, nave.getNivelTurbo());

		nave.setNivelAceleracion(2);
		Assert.Equal(330, nave.getCostAceleracion());
		Assert.Equal(aceleracion * 1.2f, nave.getAceleracion(), 3);
		nave.setNivelBooster(global::Nave.max_nivel_booster);
		Assert.Equal(-1, nave.getCostBooster());
		nave.setNivelGiro(NaveJugador.num_niveles);
		Assert.Equal(NaveJugador.num_niveles, nave.getNivelGiro());
	}

	[Fact]
	public void LasVueltasCuentanCadaPuertaHastaCruzarLaMetaTrasLaUltima()
	{
		NaveJugador nave = NuevaNave(2);
		for (int paso = 0; paso < 10; paso++)
		{
			nave.siguienteWP();
			nave.actualizarTiempos();
		}
		Assert.Equal(2, nave.getNumeroVuelta());
		Assert.Equal(4, nave.getUltimoWP());
		Assert.False(nave.finCarrera());
		nave.siguienteWP();
		Assert.True(nave.finCarrera());
		float final = nave.getTiempoFinal();
		nave.actualizarTiempos();
		Assert.Equal(final, nave.getTiempoFinal());
		Assert.Equal(0.1f, nave.getTiempoVuelta(2), 4);
		// -1 marks a lap with no gate times: lap 3 is never raced in a 2-lap race, and laps count
		// from 1, so lap 0 has none either.
		Assert.Equal(-1f, nave.getTiempoWP(3, 0));
		Assert.Equal(-1f, nave.getTiempoWP(0, 0));
	}

	[Fact]
	public void UnaVueltaEsPerfectaSoloPrimeroEnCadaPuertaYSinSancion()
	{
		NaveJugador nave = NuevaNave();
		for (int wp = 0; wp <= 4; wp++)
		{
			nave.setPosicionWP(1, wp, 1);
			nave.setPosicionWP(2, wp, wp == 3 ? 2 : 1);
			nave.setPosicionWP(3, wp, 1);
		}
		// sanciones is indexed by lap minus one, so row 2 holds lap 3's penalties at gates 1 and
		// 4, which sancionesVuelta(3) counts as 2.
		nave.sanciones[2, 1] = true;
		nave.sanciones[2, 4] = true;
		Assert.True(nave.vueltaPerfecta(1));
		Assert.False(nave.vueltaPerfecta(2));
		Assert.False(nave.vueltaPerfecta(3));
		Assert.Equal(0, nave.sancionesVuelta(1));
		Assert.Equal(2, nave.sancionesVuelta(3));
	}

	[Fact]
	public void ElTiempoFinalSimuladoSumaLasPuertasQueFaltanAlTiempoMedio()
	{
		NaveJugador nave = NuevaNave();
		for (int paso = 0; paso < 8; paso++)
			nave.siguienteWP();
		nave.tiempo_final = 35f;
		nave.simularTiempoFinal();
		// 7 gates after the first in 35 s, 5 s each; 3 gates left in lap 2 and the 5 of lap 3.
		Assert.Equal(75f, nave.getTiempoFinal(), 3);
		Assert.True(nave.finCarrera());
	}
}
