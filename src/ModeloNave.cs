/*
 * Holds one ship model's stats, read from the text resource named "modelo" plus the model id.
 * Speed and acceleration are stored internally in m/s and are converted by the km/h getters and
 * setters. When the current language is not English, the description is replaced from a
 * language-suffixed resource while the other stats keep their values from the base file. The class
 * is a plain object, not a Unity component.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;


public class ModeloNave
{
	public const int total_modelos = 8;
	public const float velocidad_tope = 557f;
	public const float aceleracion_tope = 72f;
	public const float velocidad_giro_tope = 72f; // (60 - 20)* 1.8
	
	private float aceleracion;
	private float max_velocidad;
	private float velocidad_giro;
	private float coeficiente_aerodinamico;
	private String nombreModelo;
	private int id_Modelo;
	private String nombrePrefab;
	private String objetoNave;
	private int precio;
	private String descripcion;
	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public float getAceleracion()
	{
		return aceleracion;
	}
	/// <summary>
	/// Multiplying by 3.6 reverses setAceleracionKm's division. 36 is stored as 10 and read back as
	/// 36.
	/// </summary>
	public float getAceleracionKm()
	{
		return getAceleracion() * 3.6f;
	}
	public float getMaxVelocidad()
	{
		return max_velocidad;
	}
	public float getMaxVelocidadKmH()
	{
		// For example, 200 km/h is stored as about 55.56 m/s.
		return getMaxVelocidad() * 3.6f;
	}
	public float getVelocidadGiro()
	{
		return velocidad_giro;
	}
	public String getNombreModelo()
	{
		return nombreModelo;
	}
	public String getNombrePrefab()
	{
		return nombrePrefab;
	}
	public int getIdModelo()
	{
		return id_Modelo;
	}
	
	//
	// ########## MAS ##########
	//
	
	public void setAceleracion(float pAceleracion)
	{
		aceleracion = pAceleracion;
	}
	public void setAceleracionKm(float pAceleracion)
	{
		setAceleracion(pAceleracion * 1000f/3600f);
	}
	public void setMaxVelocidad(float pMaxVelocidad)
	{
		max_velocidad = pMaxVelocidad; /* (m/s) */
	}
	public void setMaxVelocidadKmH(float pMaxVelocidad)
	{
		setMaxVelocidad(pMaxVelocidad * 1000f/3600f);
	}
	public void setVelocidadGiro(float pVelGiro)
	{
		velocidad_giro = pVelGiro;
	}
	public float getAerodinamica()
	{
		return coeficiente_aerodinamico;
	}
	public void setAerodinamica(float coeficiente)
	{
		// The coefficient is kept in 0–1; 1.4 is stored as 1 and -0.2 as 0.
		coeficiente_aerodinamico = Mathf.Clamp(coeficiente,0,1);
	}
	public void setPrecio(int pPrecio)
	{
		precio = pPrecio;
	}
	public int getPrecio()
	{
		return precio;
	}
	public String getDescripcion ()
	{
		return descripcion;
	}
	public void setDescripcion (String texto)
	{
		descripcion = texto;
	}
	
	public void cargarModelo(int pIdModelo)
	{
		//cargamos especificaciones en el txt
		StringReader leer = null; 
		// The file is read by line: prefab name, display name, max speed in km/h, acceleration
		// (km/h based), turn speed, aero coefficient, integer price, and then all the remaining
		// text as the description.
		TextAsset archivoModelo = (TextAsset) Resources.Load("modelo"+pIdModelo, typeof(TextAsset));
		leer = new StringReader (archivoModelo.text);
		
		String valorLeido = String.Empty;
		
	    if (leer != null)
	    {
			id_Modelo = pIdModelo;
			valorLeido = leer.ReadLine();
		    this.nombrePrefab = valorLeido;
		    valorLeido = leer.ReadLine();
		    this.nombreModelo = valorLeido;
			valorLeido = leer.ReadLine();
		    this.setMaxVelocidadKmH  (Convert.ToSingle(valorLeido, CultureInfo.InvariantCulture));
			valorLeido = leer.ReadLine();
		    this.setAceleracionKm  (Convert.ToSingle(valorLeido, CultureInfo.InvariantCulture));
			valorLeido = leer.ReadLine();
		    this.setVelocidadGiro (Convert.ToSingle(valorLeido, CultureInfo.InvariantCulture));
			valorLeido = leer.ReadLine();
		    this.setAerodinamica  (Convert.ToSingle(valorLeido, CultureInfo.InvariantCulture));
			valorLeido = leer.ReadLine();
		    this.setPrecio (Convert.ToInt32(valorLeido));
			valorLeido = leer.ReadToEnd();
		    this.setDescripcion (valorLeido);
	    }
		leer.Dispose();
		
		
		//cargamos la descripción del traductor si tocase
		if(!LanguageManager.Instance.GetLenguaje().Equals("en"))
		{
			// Only the description is replaced. The whole localized file becomes the text, so it
			// must contain nothing but the description.
			archivoModelo = (TextAsset) Resources.Load("modelo"+pIdModelo+"_" + LanguageManager.Instance.GetLenguaje(), typeof(TextAsset));
			leer = new StringReader (archivoModelo.text);
			
		    if (leer != null)
		    {
				valorLeido = leer.ReadToEnd();
			    this.setDescripcion (valorLeido);
		    }
		}
		leer.Dispose();
	}
}
