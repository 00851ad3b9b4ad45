using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The selected track, read from its data file "escenario"+id: one value a line, the description
/// last. One GameObject "Escenario" kept across scenes, so the track chosen in the hangar is raced.
/// </summary>
public class Escenario : MonoBehaviour
{
	public const int num_puestos = 6;
	/// <summary>Best time while none is saved: any finished race beats it.</summary>
	private const float sin_record = 99999f;

	private static Escenario mInstance = null;

	private int idEscenario;
	private string nombreEscenario;
	private string nombreScene;
	private int nivel;
	private int maxModelo;
	private int numWaypoints;
	private float densidadAtmosfera;
	private int[] premios = new int[num_puestos];
	private float[] popularidades = new float[num_puestos];
	private int premioRecordVuelta;
	private int premioRecordCarrera;
	private int premioVueltaPerfecta;
	private int premioCarreraPerfecta;
	private float popularidadRecordVuelta;
	private float popularidadRecordCarrera;
	private float popularidadVueltaPerfecta;
	private float popularidadCarreraPerfecta;
	private string descripcion;

	/// <summary>
	/// Finds the GameObject "Escenario" or makes it, and keeps it across scenes.
	/// </summary>
	public static Escenario Instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject go = GameObject.Find("Escenario");
				if (go == null)
				{
					go = new GameObject("Escenario");
					go.AddComponent("Escenario");
				}
				DontDestroyOnLoad(go);
				mInstance = go.GetComponent<Escenario>();
			}
			return mInstance;
		}
	}

	/// <summary>Loads track id, 1 to 8.</summary>
	public void cargarEscenario(int id)
	{
		TextAsset archivo = (TextAsset) Resources.Load("escenario" + id, typeof(TextAsset));
		StringReader leer = new StringReader(archivo.text);

		idEscenario = id;
		nombreEscenario = leer.ReadLine();
		nombreScene = leer.ReadLine();
		nivel = Convert.ToInt32(leer.ReadLine());
		maxModelo = Convert.ToInt32(leer.ReadLine());
		numWaypoints = Convert.ToInt32(leer.ReadLine());
		densidadAtmosfera = Mathf.Clamp(Convert.ToSingle(leer.ReadLine(), CultureInfo.InvariantCulture), 0, 1);
		for (int i = 0; i < num_puestos; i++)
			premios[i] = Convert.ToInt32(leer.ReadLine());
		for (int i = 0; i < num_puestos; i++)
			popularidades[i] = Convert.ToSingle(leer.ReadLine(), CultureInfo.InvariantCulture);
		premioRecordVuelta = Convert.ToInt32(leer.ReadLine());
		premioRecordCarrera = Convert.ToInt32(leer.ReadLine());
		premioVueltaPerfecta = Convert.ToInt32(leer.ReadLine());
		premioCarreraPerfecta = Convert.ToInt32(leer.ReadLine());
		popularidadRecordVuelta = Convert.ToSingle(leer.ReadLine(), CultureInfo.InvariantCulture);
		popularidadRecordCarrera = Convert.ToSingle(leer.ReadLine(), CultureInfo.InvariantCulture);
		popularidadVueltaPerfecta = Convert.ToSingle(leer.ReadLine(), CultureInfo.InvariantCulture);
		popularidadCarreraPerfecta = Convert.ToSingle(leer.ReadLine(), CultureInfo.InvariantCulture);
		descripcion = leer.ReadToEnd();
		leer.Dispose();

		//cargamos la descripción del traductor si tocase
		if (!LanguageManager.Instance.GetLenguaje().Equals("en"))
		{
			archivo = (TextAsset) Resources.Load("escenario" + id + "_" + LanguageManager.Instance.GetLenguaje(), typeof(TextAsset));
			descripcion = archivo.text;
		}
	}

	public int getIdEscenario()
	{
		return idEscenario;
	}

	public string getNombreEscenario()
	{
		return nombreEscenario;
	}

	/// <summary>The race scene of this track.</summary>
	public string getNombreScene()
	{
		return nombreScene;
	}

	public string getTextoDescripcion()
	{
		return descripcion;
	}

	/// <summary>The rank needed to race here.</summary>
	public int getNivel()
	{
		return nivel;
	}

	public string getTextoNivel()
	{
		return Jugador.nombreNivel(nivel);
	}

	/// <summary>The highest ship model allowed.</summary>
	public int getMaxModelo()
	{
		return maxModelo;
	}

	/// <summary>The race scene has gates WP0 to WPn, n being this.</summary>
	public int getNumWaypoints()
	{
		return numWaypoints;
	}

	/// <summary>0 to 1: the ships' air drag uses 1 - density * aerodynamics.</summary>
	public float getDensidadAtmosfera()
	{
		return densidadAtmosfera;
	}

	public string getTextoDensidadAtmosfera()
	{
		return (int) (densidadAtmosfera * 100f + 0.5f) + "%";
	}

	/*	RECORDS	*/
	public float getMejorVuelta()
	{
		return PlayerPrefs.GetFloat("BestLap" + idEscenario, sin_record);
	}

	public float getMejorCarrera()
	{
		return PlayerPrefs.GetFloat("BestRace" + idEscenario, sin_record);
	}

	public string getStringMejorVuelta()
	{
		return textoTiempo(getMejorVuelta());
	}

	public string getStringMejorCarrera()
	{
		return textoTiempo(getMejorCarrera());
	}

	/// <summary>mm:ss.ss, as the race screen shows times, or a dash while none is saved.</summary>
	private string textoTiempo(float tiempo)
	{
		if (tiempo >= sin_record)
			return "-";
		int minutos = (int) (tiempo / 60);
		float segundos = tiempo - 60f * minutos;
		return String.Format("{0:00}:{1:00.00}", minutos, segundos);
	}

	/*	PREMIOS: los créditos crecen con el rango del jugador y la popularidad se reparte entre más rangos	*/
	public int getPremio(int level, int puesto)
	{
		return premios[puesto - 1] * (level + 1);
	}

	public float getPopularidad(int level, int puesto)
	{
		return popularidades[puesto - 1] / (level + 1);
	}

	public int getPremioRecordVuelta(int level)
	{
		return premioRecordVuelta * (level + 1);
	}

	public int getPremioRecordCarrera(int level)
	{
		return premioRecordCarrera * (level + 1);
	}

	public int getPremioVueltaPerfecta(int level)
	{
		return premioVueltaPerfecta * (level + 1);
	}

	public int getPremioCarreraPerfecta(int level)
	{
		return premioCarreraPerfecta * (level + 1);
	}

	public float getPopularidadRecordVuelta(int level)
	{
		return popularidadRecordVuelta / (level + 1);
	}

	public float getPopularidadRecordCarrera(int level)
	{
		return popularidadRecordCarrera / (level + 1);
	}

	public float getPopularidadVueltaPerfecta(int level)
	{
		return popularidadVueltaPerfecta / (level + 1);
	}

	public float getPopularidadCarreraPerfecta(int level)
	{
		return popularidadCarreraPerfecta / (level + 1);
	}
}
