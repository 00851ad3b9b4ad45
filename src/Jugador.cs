using System.Collections;
using UnityEngine;

/// <summary>
/// The player's progress: credits, rank, popularity, victories, the ships owned with their upgrade
/// levels and the achievements, kept in PlayerPrefs. One GameObject "Jugador" kept across scenes.
/// </summary>
public class Jugador : MonoBehaviour
{
	public const int creditos_iniciales = 1000;
	public const int max_level = 3;
	/// <summary>Rank names, from the lowest rank 0 to the top rank 3.</summary>
	private static readonly string[] nombres_level = { "Rookie", "Amateur", "Professional", "Master" };

	private static Jugador mInstance = null;

	private int creditos;
	private int level;
	private float apoyo;
	private int victorias;
	private bool salonFama;
	private ArrayList naves = new ArrayList();
	private int naveActual;
	private Logros logros;

	/// <summary>
	/// Finds the GameObject "Jugador" or makes it, and keeps it across scenes.
	/// </summary>
	public static Jugador Instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject go = GameObject.Find("Jugador");
				if (go == null)
				{
					go = new GameObject("Jugador");
					go.AddComponent("Jugador");
				}
				DontDestroyOnLoad(go);
				mInstance = go.GetComponent<Jugador>();
			}
			return mInstance;
		}
	}

	/// <summary>The name of a rank, also shown for the rank a track asks for.</summary>
	public static string nombreNivel(int nivel)
	{
		return LanguageManager.Instance.ReadKey(nombres_level[(int) Mathf.Clamp(nivel, 0, max_level)]);
	}

	/*	Cargar datos del jugador a partir del PlayerPrefs	*/
	public void cargarJugador()
	{
		creditos = PlayerPrefs.GetInt("Credits", creditos_iniciales);
		level = PlayerPrefs.GetInt("Level", 0);
		apoyo = PlayerPrefs.GetFloat("Popularity", 0f);
		victorias = PlayerPrefs.GetInt("Victories", 0);
		salonFama = PlayerPrefs.GetInt("Hall of Fame") > 0;

		naves = new ArrayList();
		// Un jugador nuevo, sin naves guardadas, empieza con el modelo 1 sin mejoras
		int numNaves = System.Math.Max(1, PlayerPrefs.GetInt("Ships", 0));
		for (int i = 0; i < numNaves; i++)
		{
			NaveJugador nave = new NaveJugador();
			ModeloNave modelo = new ModeloNave();
			modelo.cargarModelo(PlayerPrefs.GetInt("Ship" + i + "Model", 1));
			nave.setModelo(modelo);
			nave.setNivelAceleracion(PlayerPrefs.GetInt("Ship" + i + "Power", 0));
			nave.setNivelGiro(PlayerPrefs.GetInt("Ship" + i + "Gyroscopes", 0));
			nave.setNivelTurbo(PlayerPrefs.GetInt("Ship" + i + "Turbo", 0));
			nave.setNivelBooster(PlayerPrefs.GetInt("Ship" + i + "Booster", 0));
			naves.Add(nave);
		}
		naveActual = PlayerPrefs.GetInt("CurrentShip", 0);
		if (naveActual >= naves.Count)
			naveActual = 0;

		logros = new Logros();
		logros.cargarLogros(victorias);
	}

	/*	Guardar datos del jugador en el PlayerPrefs	*/
	public void guardarJugador()
	{
		PlayerPrefs.SetInt("Credits", creditos);
		PlayerPrefs.SetInt("Level", level);
		PlayerPrefs.SetFloat("Popularity", apoyo);
		PlayerPrefs.SetInt("Victories", victorias);
		PlayerPrefs.SetInt("Hall of Fame", salonFama ? 1 : 0);
		PlayerPrefs.SetInt("Ships", naves.Count);
		for (int i = 0; i < naves.Count; i++)
		{
			NaveJugador nave = (NaveJugador) naves[i];
			PlayerPrefs.SetInt("Ship" + i + "Model", nave.getModelo().getIdModelo());
			PlayerPrefs.SetInt("Ship" + i + "Power", nave.getNivelAceleracion());
			PlayerPrefs.SetInt("Ship" + i + "Gyroscopes", nave.getNivelGiro());
			PlayerPrefs.SetInt("Ship" + i + "Turbo", nave.getNivelTurbo());
			PlayerPrefs.SetInt("Ship" + i + "Booster", nave.getNivelBooster());
		}
		PlayerPrefs.SetInt("CurrentShip", naveActual);
		logros.guardarLogros();
	}

	/*	NAVES	*/
	public Nave getNave()
	{
		return (Nave) naves[naveActual];
	}

	/// <summary>The next owned ship becomes the current one; null when there is no other ship.</summary>
	public Nave naveSiguiente()
	{
		return cambiarNave(1);
	}

	public Nave naveAnterior()
	{
		return cambiarNave(-1);
	}

	private Nave cambiarNave(int paso)
	{
		if (naves.Count <= 1)
			return null;
		naveActual = (naveActual + paso + naves.Count) % naves.Count;
		PlayerPrefs.SetInt("CurrentShip", naveActual);
		return getNave();
	}

	public bool tieneModelo(int idModelo)
	{
		foreach (NaveJugador nave in naves)
		{
			if (nave.getModelo().getIdModelo() == idModelo)
				return true;
		}
		return false;
	}

	public void anadirNave(NaveJugador nave)
	{
		naves.Add(nave);
	}

	/*	CREDITOS	*/
	public int getCreditos()
	{
		return creditos;
	}

	public void setCreditos(int pCreditos)
	{
		creditos = pCreditos;
	}

	/// <summary>A negative amount pays.</summary>
	public void sumarCreditos(int pCreditos)
	{
		creditos += pCreditos;
	}

	/*	RANGO	*/
	public int getLevel()
	{
		return level;
	}

	public void setLevel(int pLevel)
	{
		level = pLevel;
	}

	/// <summary>One rank up; popularity starts again from 0.</summary>
	public void newLevel()
	{
		if (level < max_level)
			level++;
		apoyo = 0f;
	}

	public string nombreLevel()
	{
		return nombreNivel(level);
	}

	/*	POPULARIDAD	*/
	public float getApoyo()
	{
		return apoyo;
	}

	/// <summary>Kept within 0 and 100; a race can take popularity away.</summary>
	public void sumarApoyo(float pApoyo)
	{
		apoyo = Mathf.Clamp(apoyo + pApoyo, 0f, 100f);
	}

	/*	LOGROS	*/
	public bool getLogro(int idEscenario, string nombre)
	{
		return logros.getLogro(idEscenario, nombre);
	}

	public string getDescripcionLogro(int idEscenario, string nombre)
	{
		return logros.getDescripcion(idEscenario, nombre);
	}

	/// <summary>A victory counts one more win; a Hall of Fame once earned stays earned.</summary>
	public void setResultadoCarrera(int idEscenario, bool podio, bool victoria, bool recordVuelta, bool recordCarrera,
		bool vueltaPerfecta, bool carreraPerfecta, bool pSalonFama)
	{
		if (victoria)
			victorias++;
		salonFama = salonFama || pSalonFama;
		logros.setLogros(idEscenario, victorias, podio, victoria, recordVuelta, recordCarrera, vueltaPerfecta, carreraPerfecta, salonFama);
	}
}
