/*
 * Runs the ship shop screen: it shows a rotating 3D model of the ship being browsed and lets the
 * player step through models by id and buy the one shown. Start loads model 1 and finds the
 * Jugador object. OnGUI then redraws, on each GUI event, the player panel, the model stats, the
 * buy and back buttons and the description. mostrarNave is the only place that changes naveActual
 * and modeloActual, and OnGUI, Update and the navigation methods all read those two fields.
 */
using UnityEngine;

public class ShopManager : Manager
{
	// Encapsulación
	private Jugador jugador;
	/// <summary>
	/// Scene object of the ship on display; Update spins it and mostrarNave hides it before
	/// switching to another.
	/// </summary>
	private GameObject naveActual = null;
	private ModeloNave modeloActual = null;
	public Texture rttTienda = null;
	public GUISkin skinInterfaz = null;
	
	// Use this for initialization
	void Start()
	{
		naveActual = null;
		modeloActual = new ModeloNave();
		// The first model is shown before jugador is looked up, and OnGUI draws nothing until
		// jugador is found.
		modeloActual.cargarModelo(1);
		mostrarNave(modeloActual);
		jugador = GameObject.Find("Jugador").GetComponent<Jugador>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Turns 45 degrees per second around the ship's own forward axis; deltaTime keeps the
		// speed independent of frame rate.
		if(naveActual)
			naveActual.transform.Rotate(45*Vector3.forward*Time.deltaTime);
	}
	
	void OnGUI()
	{
		// PorAndroid
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// The Escape key, which is the Android back button, goes back to the Hangar scene.
			Application.LoadLevel("Hangar");
		}
		
		if(jugador!=null)
		{
			GUI.skin = skinInterfaz;
			setGUIFontSize();
			// The bottom third of the screen holds three columns: a fifth, three fifths and a
			// fifth wide. At 800x480 the panel is 160 tall, buttons are 148 wide and 32 high
			// (480/15 uses integer division).
			float altoPanelInferior = Screen.height/3f;
			float anchoBoton = Screen.width/5f - 12f;
			float altoBoton = Screen.height/15;
			GUI.BeginGroup(new Rect(0, Screen.height-altoPanelInferior, Screen.width/5, altoPanelInferior));
				box(new Rect(0, 0, Screen.width/5, altoPanelInferior), "Player");
					if(Screen.width > 480)
						GUI.Label(new Rect(6,30, Screen.width/5 - 10, altoPanelInferior/5), LanguageManager.Instance.ReadKey("Credits") + ": " + jugador.getCreditos().ToString("n0"));
					else
						GUI.Label(new Rect(6,30, Screen.width/5 - 10, altoPanelInferior/5), "Cr.: " + jugador.getCreditos().ToString("n0"));
					GUI.Label(new Rect(6,altoPanelInferior/5 + 30, Screen.width/5 - 10, altoPanelInferior/5), LanguageManager.Instance.ReadKey("Rank") + ": " + jugador.nombreLevel());
					DrawProgress(new Rect(6, 2*altoPanelInferior/5 + 30, Screen.width/5 - 12, fontSizes[fuenteSeleccionada] + 8), jugador.getApoyo()/100);
					// Uses the same rect as the bar above, so the caption is drawn on top of the
					// bar.
					label(new Rect(6, 2*altoPanelInferior/5 + 30, Screen.width/5 - 12, fontSizes[fuenteSeleccionada] + 8), LanguageManager.Instance.ReadKey("Popularity"),skinInterfaz.GetStyle("LabelPopularity"));
			GUI.EndGroup();
			
			GUI.BeginGroup(new Rect(Screen.width/5, Screen.height-altoPanelInferior, (3*Screen.width/5), altoPanelInferior));
				string strNombreModelo = string.Empty;
				float fVelocidadMax = 0;
				float fAceleracion = 0;
				float fGiro = 0;
				float fAero = 0;
				
				// With no model, the title stays empty and all four bars stay at zero.
				if(!ReferenceEquals(modeloActual, null))
				{
					strNombreModelo = modeloActual.getNombreModelo();
					fVelocidadMax = modeloActual.getMaxVelocidadKmH();
					fAceleracion = modeloActual.getAceleracionKm();
					fGiro = modeloActual.getVelocidadGiro();
					fAero = modeloActual.getAerodinamica();
				}
				GUI.Box(new Rect(0,0,(3*Screen.width/5), altoPanelInferior),strNombreModelo);
				
				
				// Bar height is the font size plus 6 px, scaled against a 320 px reference height;
				// at 480 px tall that adds 9 px.
				float altoBarras = fontSizes[fuenteSeleccionada]+6*(Screen.height/320f);
				// Four bars with three 5 px gaps between them.
				float altoBloqueBarras = (15)+4*altoBarras;
				float anchoBotonShip = (Screen.width/20f);
				// Leaves room for the two arrow buttons and 40 px of margin.
				float anchoBarras = (3*Screen.width/5) - ((40+2*anchoBotonShip)) ;
				
				// Centres the bar block vertically in the panel, then moves it 10 px down.
				GUI.BeginGroup(new Rect(10, (altoPanelInferior-altoBloqueBarras)/2 + 10, 20+2*anchoBotonShip + anchoBarras, altoBloqueBarras));
					if(boton(new Rect(0, 0, anchoBotonShip, altoBloqueBarras), "<", skinInterfaz.GetStyle("BotonSeleccionNave")))
						naveAnterior();
					if(boton(new Rect(20 + anchoBotonShip + anchoBarras, 0, anchoBotonShip, altoBloqueBarras), ">", skinInterfaz.GetStyle("BotonSeleccionNave")))
						naveSiguiente();
						// Each stat is divided by a fixed maximum from ModeloNave to get how full
						// its bar is.
						DrawProgress(new Rect(10 + anchoBotonShip, 0, anchoBarras, altoBarras), fVelocidadMax/ModeloNave.velocidad_tope);
						DrawProgress(new Rect(10 + anchoBotonShip, altoBarras+5, anchoBarras, altoBarras), fAceleracion/ModeloNave.aceleracion_tope);
						DrawProgress(new Rect(10 + anchoBotonShip, 2*(altoBarras+5), anchoBarras, altoBarras), fGiro/ModeloNave.velocidad_giro_tope);
						// Aerodynamics is shown inverted, so a lower getAerodinamica value gives a
						// fuller bar.
						DrawProgress(new Rect(10 + anchoBotonShip, 3*(altoBarras+5), anchoBarras, altoBarras), 1-fAero);
						label(new Rect(10 + anchoBotonShip, 0, anchoBarras, altoBarras), "Speed",skinInterfaz.GetStyle("LabelPopularity"));
						label(new Rect(10 + anchoBotonShip, altoBarras+5, anchoBarras, altoBarras), "Acceleration",skinInterfaz.GetStyle("LabelPopularity"));
						label(new Rect(10 + anchoBotonShip, 2*(altoBarras+5), anchoBarras, altoBarras), "Steering",skinInterfaz.GetStyle("LabelPopularity"));
						label(new Rect(10 + anchoBotonShip, 3*(altoBarras+5), anchoBarras, altoBarras), "Aerodynamics",skinInterfaz.GetStyle("LabelPopularity"));
				GUI.EndGroup();
			GUI.EndGroup();
			
			GUI.BeginGroup(new Rect(4*Screen.width/5, Screen.height-altoPanelInferior, Screen.width/5, altoPanelInferior));
				GUI.Box(new Rect(0, 0, Screen.width/5, altoPanelInferior),string.Empty);
				
				// The checks run in order: already owned, then too few credits, then the purchase.
				// A price equal to the credits is allowed; with 5000 for both, the purchase leaves
				// 0 credits.
				if(boton(new Rect(6, 10, anchoBoton, altoBoton), "Buy Ship"))
				{
					if(jugador.tieneModelo(modeloActual.getIdModelo()))
					{
						// El jugador ya tiene esa nave
						textoAviso = "You already have this ship";
						// Sets up the notice that aviso draws at the end of OnGUI while
						// mostrarAviso is true.
						anchoBotonAviso = Screen.width/5f - 20;
						altoBotonAviso = Screen.height/15;
						mostrarAviso = true;
					}
					else if(modeloActual.getPrecio() > jugador.getCreditos())
					{
						// Mensaje creditos insuficientes
						textoAviso = "You don't have enough credits";
						anchoBotonAviso = Screen.width/5f - 20;
						altoBotonAviso = Screen.height/15;
						mostrarAviso = true;
					}
					else
					{
						// Comprar nave y añadirselo al jugador
						NaveJugador nave = new NaveJugador();
						// The new ship starts with its acceleration, steering and turbo upgrade
						// levels at 0. The price is then taken off as a negative credit sum, and
						// the player is saved.
						nave.setModelo(modeloActual);
						nave.setNivelAceleracion(0);
						nave.setNivelGiro(0);
						nave.setNivelTurbo(0);
						jugador.anadirNave(nave);
						jugador.sumarCreditos(-modeloActual.getPrecio());
						jugador.guardarJugador();
					}
				}
				
				if(boton(new Rect(6, 10 + altoBoton + 10, anchoBoton, altoBoton), "Back"))
				{
					// Continuamos
					Application.LoadLevel("Hangar");
				}
			GUI.EndGroup();
			
			GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height-altoPanelInferior));
				box(new Rect(Screen.width/4, 0,Screen.width-(Screen.width/4),Screen.height-altoPanelInferior), "Buy ship");
				string strDescripcion = modeloActual.getDescripcion() + "\n\n" + LanguageManager.Instance.ReadKey("Cost") + ": " + modeloActual.getPrecio().ToString("n0") + " " + LanguageManager.Instance.ReadKey("Credits") + ".";
				GUI.Label(new Rect(Screen.width/4 + 20, 30, Screen.width-(Screen.width/4)-50, Screen.height-altoPanelInferior-40), strDescripcion);
				
				if(jugador.tieneModelo(modeloActual.getIdModelo()))
				label(new Rect(Screen.width/4 + 20, Screen.height-altoPanelInferior-(fontSizes[fuenteSeleccionada]+8), Screen.width-(Screen.width/4)-50, fontSizes[fuenteSeleccionada]+6), "You already have this ship", skinInterfaz.GetStyle("BotonLogroPendiente"));
			
			GUI.EndGroup();
			
			// Drawn last so the notice sits above every panel.
			if(mostrarAviso)
				aviso();
		}
	}
	
	void naveSiguiente()
	{
		// Model ids run from 1 to total_modelos; on the last model the button does nothing and
		// does not wrap around.
		int idModeloSiguiente = modeloActual.getIdModelo() + 1;
		
		if(idModeloSiguiente <= ModeloNave.total_modelos)
		{
			ModeloNave proximoModelo = new ModeloNave();
			proximoModelo.cargarModelo(idModeloSiguiente);
			mostrarNave(proximoModelo);
		}
	}
	
	void naveAnterior()
	{
		int idModeloAnterior = modeloActual.getIdModelo() - 1;
		
		// Id 1 is the lowest, so on the first model this button does nothing.
		if(idModeloAnterior > 0)
		{
			ModeloNave proximoModelo = new ModeloNave();
			proximoModelo.cargarModelo(idModeloAnterior);
			mostrarNave(proximoModelo);
		}
	}
	
	void mostrarNave(ModeloNave modelo)
	{
		if(!ReferenceEquals(modelo, null))
		{
			// Si el gameobject no existe, lo creamos
			GameObject go = GameObject.Find(modelo.getNombreModelo());
			if(go == null)
			{
				GameObject prefabNave = Instantiate(Resources.Load(modelo.getNombrePrefab(), typeof(GameObject))) as GameObject;
				// Renaming the instance to the model name is what lets the Find above match it
				// next time instead of making a duplicate.
				prefabNave.name = modelo.getNombreModelo();
				go = prefabNave;
				go.transform.position = new Vector3(0,8,0);
			}
			
			// On the first call there is no earlier ship to hide.
			if(!ReferenceEquals(naveActual, null))
				naveActual.renderer.enabled = false;
			
			naveActual = go;
			naveActual.renderer.enabled = true;
			modeloActual = modelo;
		}
	}
}
