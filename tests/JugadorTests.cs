/*
 * Exercises Jugador directly, without screens. Each test resets the game, loads the player from
 * empty PlayerPrefs, then changes rank, popularity and race results, saving and reloading to check
 * what lasts.
 */
using Xunit;

public class JugadorTests
{
	static Jugador Nuevo()
	{
		Juego.Iniciar();
		Jugador j = Jugador.Instance;
		j.cargarJugador();
		return j;
	}

	static void Carrera(Jugador j, int escenario, bool victoria, bool salonFama = false)
	{
		// A finished race where the four flags after victoria are false; only the victory and
		// hall-of-fame flags vary.
		j.setResultadoCarrera(escenario, true, victoria, false, false, false, false, salonFama);
	}

	[Fact]
	public void UnJugadorNuevoEmpiezaDeNovatoConUnaSparrow()
	{
		Jugador j = Nuevo();
		Assert.Equal(0, j.getLevel());
		Assert.Equal("Rookie", j.nombreLevel());
		Assert.Equal(0f, j.getApoyo());
		Assert.Equal(1000, j.getCreditos());
		Nave nave = j.getNave();
		Assert.Equal(1, nave.getModelo().getIdModelo());
		Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { nave.getNivelTurbo(), nave.getNivelAceleracion(), nave.getNivelGiro(), nave.getNivelBooster() });
	}

	[Fact]
	public void SubirDeRangoReiniciaLaPopularidadQueVaDe0A100()
	{
		Jugador j = Nuevo();
		// Popularity stays between 0 and 100: -5 from 0 gives 0, and 70 + 70 stops at 100.
		j.sumarApoyo(-5f);
		Assert.Equal(0f, j.getApoyo());
		j.sumarApoyo(70f);
		j.sumarApoyo(70f);
		Assert.Equal(100f, j.getApoyo());
		j.newLevel();
		Assert.Equal("Amateur", j.nombreLevel());
		Assert.Equal(0f, j.getApoyo());
		j.setLevel(3);
		j.newLevel();
		Assert.Equal(3, j.getLevel()); // the top rank stays the top
	}

	[Fact]
	public void ElSalonDeLaFamaNoSePierde()
	{
		Jugador j = Nuevo();
		Carrera(j, 1, true, salonFama: true);
		// Neither a later race without the flag nor a save and reload clears the hall of fame.
		Carrera(j, 2, false);
		Assert.True(j.getLogro(0, "Hall of Fame"));
		j.guardarJugador();
		j.cargarJugador();
		Assert.True(j.getLogro(0, "Hall of Fame"));
		Carrera(j, 3, false);
		Assert.True(j.getLogro(0, "Hall of Fame"));
	}

	[Fact]
	public void LasVictoriasSeCuentanYSeGuardan()
	{
		Jugador j = Nuevo();
		Carrera(j, 2, false);
		Assert.False(j.getLogro(0, "Winner"));
		// Ten wins on track 1 reach the Champion threshold only on the tenth; Victory is kept per
		// track, so track 2 stays without it.
		for (int i = 0; i < 9; i++) Carrera(j, 1, true);
		Assert.False(j.getLogro(0, "Champion"));
		Carrera(j, 1, true);
		Assert.True(j.getLogro(0, "Champion"));
		Assert.True(j.getLogro(1, "Victory"));
		Assert.False(j.getLogro(2, "Victory"));
		j.guardarJugador();
		j.cargarJugador();
		Assert.True(j.getLogro(0, "Champion"));
		Assert.Contains("(Currently 10)", j.getDescripcionLogro(0, "Winner"));
	}
}
