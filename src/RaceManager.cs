using System;
using UnityEngine;

public class RaceManager : Manager
{
	public const int num_naves = 6;
	public const int num_vueltas = 3;
	public const float distancia_aviso_colision = 50.0f;
	public const float distancia_colision = 15.5f; //15.5 = 7.75 * 2
	public GameObject camaraNave;

	public GUISkin skinCarrera;
	public GUISkin skinResumen;

	private bool cuenta_atras;
	private bool en_carrera;
	private bool final_carrera;
	private bool salir;
	private bool jugadorTermino;
	private bool nuevoNivel;
	private bool salonFama;
	private float tiempo_cuenta;
	private float mostrar_sancion;
	private float tiempo_final_carrera;
	
	// Temporizador de cuenta a atrás
	public Texture[] texturasCuenta;
	public AudioClip bipCuenta;
	public AudioClip bipGo;
	protected int segundo_cuenta;
	
	public Texture texturaAcelerar;
	public Texture texturaDecelerar;
	public Texture texturaBoosterLleno;
	public Texture texturaBoosterVacio;
	public Texture texturaBoosterCompleto;
	private Rect rectangulo_acelerar;
	private Rect rectangulo_decelerar;
	
	public GUITexture progressBackgroundTexture;
	public GUITexture progressForegroundTexture;
	
	private GameObject[] naves;
	private int[] posiciones_carrera; //0-> No ha cruzado la meta, 1-> 1º, 2-> 2º, etc.
	private int[] posiciones_finales; //0-> No ha cruzado la meta, 1-> 1º, 2-> 2º, etc.
	private float[] sanciones;
	private Jugador jugador;
	private Escenario escenario;

	//Variables para el dibujo del spline
	public GameObject goCircuito;
	public MeshFilter mallaCircuito;
	private float[] spline_t;
    private Vector2[] spline_y;
    private float[] spline_h;
    private Vector2[] spline_z;

    protected GameObject[] waypoints;
    
    //Variables para el control de posición por sector
    private Vector3 puntoFinalCarrera;
	private int posicion_sector; //Indica la posición del jugador en el sector
	private int id_nave_anterior;
	private int id_nave_posterior;
	private string[,] textoPosicionSector;
	
	private bool victoria;
	private bool podio;
	private bool recordVuelta;
	private bool recordCarrera;
	private bool vueltaPerfecta;
	private bool carreraPerfecta;
	private float popularidadExtra;
	private int creditosExtra;

	//Otros sonidos
	public AudioClip sonidoColision;
	public AudioClip sonidoPuerta;
	public AudioClip sonidoFalloPuerta;

	//Textures para la barra de progreso de popularidad
	public Texture progressAumentar;
	public Texture progressDecrementar;
	private float tiempoMostrarProgreso;

    // AdMob
    private GameObject m_AdMobController;
	
	//Función de inicialización
	private void Start()
	{
        // Proper sleep
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        cuenta_atras = false;
		en_carrera = false;
		final_carrera = false;
		salir = false;
		jugadorTermino = false;
		nuevoNivel = false;
		salonFama = false;
		tiempo_cuenta = 4.0f;
		segundo_cuenta = 4;
		tiempo_final_carrera = 0.0f;

		inicializarLogros();
		
		//Inicializa array de Naves
		naves = new GameObject[num_naves];
		sanciones = new float[num_naves];
		
		//Inicializa variables
		jugador = GameObject.Find("Jugador").GetComponent<Jugador>();
		escenario = GameObject.Find("Escenario").GetComponent<Escenario>();
		
		camaraNave = GameObject.Find("Main Camera");
		
		rectangulo_acelerar = new Rect(Screen.width - Screen.width/4.0f, Screen.height - Screen.height/3.0f, Screen.width/4.0f, Screen.height/3.0f);
		rectangulo_decelerar = new Rect(0, Screen.height - Screen.height/3.0f, Screen.width/4.0f, Screen.height/3.0f);
		
		//Texto de posición en el sector
		textoPosicionSector = new string[num_vueltas, 2]; //Primera columna posición, segunda columna tiempo
		for(int i = 0; i < num_vueltas; i++)
		{
			textoPosicionSector[i,0] = string.Empty;
			textoPosicionSector[i,1] = string.Empty;
		}
        
        //Crea el escenario
        crearEscenario();
        //Carga Waypoints
        cargarWaypoints();
        //Inicializa Spline (Debe hacerse tras cargar los waypoints)
        inicializarSpline();
        //Muestra el circuito
        mostrarCircuito();
		//Crea el jugador y las naves
		crearNaves();
		//Situar las naves en la parrilla de salida
		crearParrillaSalida();
		
		//Punto de final de carrera
		puntoFinalCarrera = waypoints[1].transform.position;
		
		//Iniciar cuenta atrás
		cuenta_atras = true;
		en_carrera = true;
		
		//Sonido naves
		AudioSource fuenteNave = (AudioSource) naves[0].GetComponent(typeof(AudioSource));
		fuenteNave.pitch = 1f;
		fuenteNave.volume = 0.2f;
		fuenteNave.Play();
		
		tiempoMostrarProgreso = 0f;

        // Ad
        m_AdMobController = GameObject.Find("AdMob");
	}
	
	//Función para actualización del estado en cada frame
	private void Update()
	{
		// These factors give the engine sound its normal range. While the booster is active they
		// are raised, so pitch and volume climb higher at the same speed.
		float distFactor = 2f;
		float volFactor = 0.8f;
		float pitchFactor = 1f;
		AudioSource fuenteNave = (AudioSource) naves[0].GetComponent(typeof(AudioSource));
		
		//Detecta si un jugador cancela la carrera antes de cruzar la línea de meta
		if (Input.GetKeyDown(KeyCode.Escape) )
		{
			salir = true;
			textoAviso = "TextoPreguntaQuit";
			anchoBotonAviso = Screen.width/5f - 20f;
			altoBotonAviso = Screen.height/15;
		}
		
		//Comprueba si está en cuenta atrás, si es así, la avanza y notifica la salida a carrera si corresponde
		if(cuenta_atras)
		{
			// The countdown starts at 4 seconds. The first second shows "READY!", then the digits
			// 3, 2 and 1 follow.
			tiempo_cuenta -= Time.deltaTime;
			if(tiempo_cuenta <= 0)
			{
				cuenta_atras = false;
				en_carrera = true;
				// The timer is reused after the start so that "GO!" stays on screen for one more
				// second during the race.
				tiempo_cuenta = 1;
				audio.PlayOneShot(bipGo, 1.0f);
			}
		}
		else if(en_carrera)
		{
			// This only counts down the "GO!" banner. The race itself is already running.
			if(tiempo_cuenta > 0)
			{
				tiempo_cuenta -= Time.deltaTime;
			}
			//Comprueba las colisiones o proximidades
			comprobarColisiones();
			//Comprueba si todas las naves han terminado
			int num_coches_terminan = 0;
			//Comprueba con todas las naves si han finalizado la carrera
			if(naves[0].GetComponent<NaveJugador>().finCarrera())
			{
				num_coches_terminan++;
				naves[0].GetComponent<NaveJugador>().moverPosFinal(puntoFinalCarrera);
				jugadorTermino = true;
			}
			else
			{
				naves[0].GetComponent<NaveJugador>().actualizarTiempos();
				naves[0].GetComponent<NaveJugador>().mover();
				//Comprueba si el jugador ha tocado el botón de aceleración/deceleración
				float valor_teclas = 0;
				// Any active touch in a corner rectangle counts. If several fingers are down, the
				// last one checked wins, and a touch outside both rectangles leaves the value at
				// 0.
				foreach(Touch touch in Input.touches)
				{
                    if(touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended)
                    {
					    Vector2 toque = touch.position;
					    // Touch positions start at the bottom of the screen, but GUI rectangles
					    // start at the top, so y is flipped before testing the rectangles.
					    Vector2 toqueGUI = new Vector2(toque.x, Screen.height - touch.position.y);
					    if(rectangulo_acelerar.Contains(toqueGUI))
					    {
						    valor_teclas = 1;
					    }
					    else if(rectangulo_decelerar.Contains(toqueGUI))
					    {
						    valor_teclas = -1;
					    }
                    }
				}
				naves[0].GetComponent<NaveJugador>().acelerar(Time.deltaTime, valor_teclas);
				//Comprueba si el jugador está usando el booster para aumentar el zoom de la camara
				if(naves[0].GetComponent<NaveJugador>().usandoBooster())
				{
					//Cambios sonido
					distFactor = 3f;
					volFactor = 1f;
					pitchFactor = 2f;
					float tiempo = naves[0].GetComponent<NaveJugador>().getTiempoBooster();
					// Near the booster's upper limit (within 0.3 s) the camera pulls back and the
					// pitch ramps from 1 up toward 2. Near zero it moves forward again and the
					// pitch ramps back down.
					if(tiempo >= NaveJugador.tiempo_uso_booster - 0.3f)
					{
						camaraNave.transform.Translate(-20f * Vector3.forward * Time.deltaTime);
						pitchFactor = 1f + (NaveJugador.tiempo_uso_booster - tiempo) / 0.3f;
					}
					else if(tiempo <= 0.3f)
					{
						camaraNave.transform.Translate(20 * Vector3.forward * Time.deltaTime);
						pitchFactor = 1f + tiempo / 0.3f;
					}
				}
				//Actualiza el tiempo de pantalla de la penalización
				mostrar_sancion -= Time.deltaTime;
			}
			//Si ha terminado la tercera vuelta el jugador, aumenta la ventaja a las naves contrarias hasta los 5 segundos
			if(jugadorTermino)
			{ 
				// This only runs once the player has crossed the line. After 5 seconds, unfinished
				// computer ships get a simulated final time instead of racing on.
				tiempo_final_carrera += Time.deltaTime;
			}
			//Comprueba con todas las naves si han finalizado la carrera
			for(int i = 1; i < num_naves; i++)
			{
				if(naves[i].GetComponent<NaveMaquina>().finCarrera())
				{
					num_coches_terminan++;
					// Each finished computer ship parks 25 units further along x from the finish
					// point, so the ships don't overlap.
					naves[i].GetComponent<NaveMaquina>().moverPosFinal(puntoFinalCarrera + i * new Vector3(25, 0, 0));
				}
				else if(jugadorTermino && tiempo_final_carrera >= 5)
				{
					naves[i].GetComponent<NaveMaquina>().simularTiempoFinal();
				}
				else
				{
					naves[i].GetComponent<NaveMaquina>().actualizarTiempos();
					naves[i].GetComponent<NaveMaquina>().mover();
				}
				
			}

			//Comprueba si ha finalizado la carrera
			if(num_coches_terminan == num_naves)
			{
				finalizarCarrera();
			}
		}
		//En caso de haber finalizado la carrera, mostrar ambas naves en la posicion final
		else if(final_carrera)
		{
			naves[0].GetComponent<NaveJugador>().moverPosFinal(puntoFinalCarrera);
			for(int i = 1; i < num_naves; i++)
			{
				naves[i].GetComponent<NaveMaquina>().moverPosFinal(puntoFinalCarrera + i * new Vector3(25, 0, 0));
			}
		}
		
		//Reproduce el sonido de la nave
		float velocidadNave = naves[0].GetComponent<NaveJugador>().getMaxVelocidad();
		// The speed ratio uses squared speeds so no square root is needed. The 1.1 factor makes
		// the clamp saturate at about 95% of top speed (1/sqrt(1.1) ≈ 0.953).
		fuenteNave.pitch = pitchFactor * Mathf.Lerp(1f, distFactor, Mathf.Clamp(1.1f * naves[0].rigidbody.velocity.sqrMagnitude / (velocidadNave * velocidadNave), 0f, 1f) ) ;
		// The volume is scaled by pitchFactor as well, so booster ramps also make the engine
		// louder.
		fuenteNave.volume = pitchFactor * Mathf.Lerp(0.2f, volFactor, Mathf.Clamp(1.1f * naves[0].rigidbody.velocity.sqrMagnitude / (velocidadNave * velocidadNave), 0f, 1f) );
		
	}
	
	private void OnGUI()
	{ 
		//Comprueba que el jugador no ha respondido a la pregunta de "¿Seguro que quieres abortar la carrera?"
		if(salir)
		{
			//Si la carrera ha terminado, no pregunta nada
			if(!final_carrera)
			{
				GUI.skin = skinResumen;
				// From pregunta, 1 means quit to the hangar and 2 means keep racing. While the
				// question is open, nothing else is drawn.
				int respuesta = pregunta();
				if(respuesta == 1)
				{
                    AdBuddizBinding.showAd();
					Application.LoadLevel("Hangar");
				}
				else if(respuesta == 2)
				{
					salir = false;
				}
				return;
			}
			else
			{
				salir = false;
				return;
			}
		}
		//Muestra los botones básicos en el HUD
		GUI.skin = skinCarrera;
		if(cuenta_atras)
		{
			//Cuenta atrás
			if(tiempo_cuenta > 3)
			{
				float width = Screen.width/2f;
				float height = Screen.height/2f;
				float x = (Screen.width - width)/2;
				float y = (Screen.height - height)/2;
				
				box(new Rect(x, y, width, height),
				"READY!",
				skinCarrera.GetStyle("LabelAvisoGrande"+(Screen.width <= 1280 ? string.Empty : "HD")));
			}
			else
			{
				//tiempo_cuenta 3->0, entero en segundos
				float factor = tiempo_cuenta - (int) tiempo_cuenta;
				float width = Screen.width/2f * factor;
				float height = Screen.height/2f * factor;
				float x = (Screen.width - width)/2;
				float y = (Screen.height - height)/2;
				
				int segundo = (int)(tiempo_cuenta)+1;
				// While tiempo_cuenta is exactly 3 the cast gives 4. Clamping it keeps the index
				// inside the three countdown textures.
				if(segundo > 3)
				{
					segundo = 3;
				}
				// The beep plays once when the shown digit changes, not every frame.
				if(segundo != segundo_cuenta)
				{
					segundo_cuenta = segundo;
					audio.PlayOneShot(bipCuenta);
				}
				
				GUI.Box(new Rect(x, y, width, height), texturasCuenta[segundo-1]);
			}
			// Placed off screen with zero progress, which hides the speed bar during the
			// countdown.
			DrawSpeed(new Rect(-100, -100, 0, 0), 0);
		}
		else if(en_carrera)
		{
			if(!jugadorTermino)
			{
				
				float width = 175f;
				if(Screen.width > 1280)
				{
					width *= 2;
					GUI.skin.font = skinCarrera.GetStyle("EtiquetaPosSectorHD").font;
				}
				
				float height = 20.0f * (Screen.width <= 1280 ? 1 : 2);
				GUI.Label(new Rect(Screen.width - width, 10, width, height), LanguageManager.Instance.ReadKey("Lap")+": " + naves[0].GetComponent<NaveJugador>().getNumeroVuelta()+"/"+num_vueltas);
				
				//Texto tiempos por vuelta
				int numero_vuelta = naves[0].GetComponent<NaveJugador>().getNumeroVuelta();
				// Laps are numbered from 1. The current, unfinished lap is listed as well; on the frame
				// the last lap ends the lap number is already one past the laps.
				for(int vuelta = 1; vuelta <= numero_vuelta && vuelta <= num_vueltas; vuelta++)
				{
					
					float tiempo = naves[0].GetComponent<NaveJugador>().getTiempoVuelta(vuelta);
					
					int minutos = (int) (tiempo/60);
					float segundos = tiempo -  60f * minutos;
					
					GUI.Label(new Rect(Screen.width-width, 10 + height*vuelta, width, height), LanguageManager.Instance.ReadKey("Lap time")+": " + String.Format("{0:00}:{1:00.00}", minutos, segundos));	
				}
				
				//Texto posicionamiento en sector
				float y_posicion = 5;
				// Row 0 is the ship ahead, row 1 is the player and row 2 is the ship behind. Empty
				// rows take no space, so the rows below move up.
				for(int i = 0; i < 3; i ++)
				{
					string nombreBox = "BoxPosSectorRival";
					string espacios = "   ";
					
					if(i == 1)
					{
						nombreBox = "BoxPosSectorJugador";
						espacios = " ";
					}
					else if(i == 2)
					{
						espacios = "   +";
					}
					
					if(Screen.width > 1280)
					{
						nombreBox += "HD";
					}
					
					GUIStyle estilo = skinCarrera.GetStyle(nombreBox);
					if (!textoPosicionSector[i, 0].Equals(string.Empty) )
					{
						GUI.Box(new Rect(5, y_posicion, width, height), string.Empty, estilo);
						GUI.Label(new Rect(5, y_posicion, width, height), textoPosicionSector[i,0]+espacios+textoPosicionSector[i,1], skinCarrera.GetStyle("EtiquetaPosSector"+(Screen.width <= 1280 ? string.Empty : "HD")));
						y_posicion += height;
					}
				}
				
				//Dibuja la cuenta atrás
				if(tiempo_cuenta > 0)
				{
					float width1 = Screen.width/2f;
					float height1 = Screen.height/2f;
					float x1 = (Screen.width - width1)/2;
					float y1 = (Screen.height - height1)/2;
					
					box(new Rect(x1, y1, width1, height1),
					"GO!",
					skinCarrera.GetStyle("LabelAvisoGrande"+(Screen.width <= 1280 ? string.Empty : "HD")));
				}
				
				//Muestra la penalización si ha fallado un waypoint
				if(mostrar_sancion > 0)
				{
					float width2 = Screen.width/2f;
					float height2 = Screen.height/2f;
					float x2 = (Screen.width - width2)/2;
					float y2 = (Screen.height - height2)/2;
					
					GUI.Box(new Rect(x2, y2, width2, height2),
					LanguageManager.Instance.ReadKey("Missed a Waypoint!") +"\n"+ LanguageManager.Instance.ReadKey("3 seconds penalty"),
					skinCarrera.GetStyle("LabelAvisoPequeno"+(Screen.width <= 1280 ? string.Empty : "HD")));
				}
				
				//Barra de potencia
				float vReal = naves[0].GetComponent<NaveJugador>().getVelocidadReal();
				// Integer division: heights from 480 to 959 give a scale of 1, and 960 gives 2.
				float altura_panel = 32 * (Screen.height <= 480 ? 1: Screen.height/480);
				DrawSpeed(new Rect(Screen.width/3f, 20, Screen.width/3f, altura_panel), vReal/naves[0].GetComponent<NaveJugador>().getMaxVelocidad() );
				//Texto velocidad
				GUI.Label(new Rect(Screen.width/3f, Screen.height - (20+altura_panel), Screen.width/3f, altura_panel), "" + String.Format("{0:0.00}", vReal * 3.6f) + " Km/h", skinCarrera.GetStyle("LabelSpeed"+(Screen.height <= 800 ? string.Empty : "HD")) );
				
				//Barra de Booster, 4 segundos
				if(DrawBooster())
				{
					naves[0].GetComponent<NaveJugador>().usarBooster();
				}
			}
			else
			{
				//Dibuja fin de carrera
				float width = Screen.width/2f;
				float height = Screen.height/2f;
				float x = (Screen.width - width)/2;
				float y = (Screen.height - height)/2;
				
				box(new Rect(x, y, width, height),
				"End of the race",
				skinCarrera.GetStyle("LabelAvisoGrande"+(Screen.width <= 1280 ? string.Empty : "HD")));
				DrawSpeed(new Rect(-100, -100, 0, 0), 0);
			}
		}
		else if(final_carrera)
		{
			GUI.skin = skinResumen;
			setGUIFontSize();
			//Caja informativa de la posición final y tiempos
			if(!nuevoNivel && !salonFama)
			{
                //Recorre los tiempos para saber cuales son mejor
                float mejorTiempo = naves[0].GetComponent<NaveJugador>().getTiempoVuelta(1);
                // Laps 2 to num_vueltas are compared against lap 1. This display value ignores
                // penalties, unlike the best lap found in actualizarLogros.
                for (int i = 2; i <= num_vueltas; i++)
                {
                    float tiempo = naves[0].GetComponent<NaveJugador>().getTiempoVuelta(i);
                    if (tiempo < mejorTiempo)
                    {
                        mejorTiempo = tiempo;
                    }
                }

                float lineas = 3.0f;
                float width = Screen.width / 1.2f;
                float height = Screen.height / 1.35f;
                // If the box would leave more than 80 px of margin, it grows by the excess.
                if (Screen.height - height > 80f)
                {
                    height += Screen.height - height - 80f;
                }
                float x = (Screen.width - width) / 2f;
                float y = (Screen.height - 85 - height) / 2f;

                float fuente = fontSizes[fuenteSeleccionada] + 8f * (Screen.width < 800 ? 1f : (Screen.width / 800f));
                float pos_botones = 2 * fontSizes[fuenteSeleccionada];

                GUI.BeginGroup(new Rect(x, y, width, height));
                box(new Rect(0, 0, width, height), "Race report");
                box(new Rect(5, fuente, width / 2.0f - 15f, height - pos_botones - 30f - lineas * fuente), "Summary");
                GUI.Label(new Rect(15, fuente * 2, width / 2.0f - 15f, fuente), LanguageManager.Instance.ReadKey("Race position") + ": " + posiciones_carrera[0] + "");
                float tiempo_final = naves[0].GetComponent<NaveJugador>().getTiempoFinal();
                int tf_min = (int)(tiempo_final / 60);
                float tf_seg = tiempo_final - 60f * tf_min;
                GUI.Label(new Rect(15, fuente * 3, width / 2.0f - 15f, fuente), LanguageManager.Instance.ReadKey("Race time") + ": " + String.Format("{0:00}:{1:00.00}", tf_min, tf_seg));
                GUI.Label(new Rect(15, fuente * 4, width / 2.0f - 15f, fuente), LanguageManager.Instance.ReadKey("Penalties") + ": " + sanciones[0] + " " + LanguageManager.Instance.ReadKey("seconds"));
                GUI.Label(new Rect(15, fuente * 5, width / 2.0f - 15f, fuente), LanguageManager.Instance.ReadKey("Final position") + ": " + posiciones_finales[0] + "");
                tf_min = (int)(mejorTiempo / 60);
                tf_seg = mejorTiempo - 60f * tf_min;
                GUI.Label(new Rect(15, fuente * 6, width / 2.0f - 15f, fuente), LanguageManager.Instance.ReadKey("Best lap time") + ": " + String.Format("{0:00}:{1:00.00}", tf_min, tf_seg));


                box(new Rect(width / 2.0f + 10f, fuente, width / 2.0f - 15f, height - pos_botones - 30f - lineas * fuente), "Rewards");
                float pos_linea = 2;

                //Muestra extras por podio
                if (podio)
                {
                    string texto_podio = string.Empty;
                    switch (posiciones_finales[0])
                    {
                        case 1:
                            texto_podio = LanguageManager.Instance.ReadKey("First");
                            break;
                        case 2:
                            texto_podio = LanguageManager.Instance.ReadKey("Second");
                            break;
                        case 3:
                            texto_podio = LanguageManager.Instance.ReadKey("Third");
                            break;
                    }
                    GUI.Label(new Rect(width / 2.0f + 15f, pos_linea * fuente, width / 2.0f - 15f, fuente), texto_podio + " " + LanguageManager.Instance.ReadKey("Position") + ": " + escenario.getPremio(jugador.getLevel(), posiciones_finales[0]) + " " + LanguageManager.Instance.ReadKey("credits") + ".");
                    pos_linea++;
                }
                if (recordVuelta)
                {
                    GUI.Label(new Rect(width / 2.0f + 15f, pos_linea * fuente, width / 2.0f - 15f, fuente), LanguageManager.Instance.ReadKey("New Lap Record") + ": " + escenario.getPremioRecordVuelta(jugador.getLevel()) + " " + LanguageManager.Instance.ReadKey("credits") + ".");
                    pos_linea++;
                }
                if (recordCarrera)
                {
                    GUI.Label(new Rect(width / 2.0f + 15f, pos_linea * fuente, width / 2.0f - 15f, fuente), LanguageManager.Instance.ReadKey("New Race Record") + ": " + escenario.getPremioRecordCarrera(jugador.getLevel()) + " " + LanguageManager.Instance.ReadKey("credits") + ".");
                    pos_linea++;
                }
                if (vueltaPerfecta)
                {
                    GUI.Label(new Rect(width / 2.0f + 15f, pos_linea * fuente, width / 2.0f - 15f, fuente), LanguageManager.Instance.ReadKey("Perfect Lap") + ": " + escenario.getPremioVueltaPerfecta(jugador.getLevel()) + " " + LanguageManager.Instance.ReadKey("credits") + ".");
                    pos_linea++;
                }
                if (carreraPerfecta)
                {
                    GUI.Label(new Rect(width / 2.0f + 15f, pos_linea * fuente, width / 2.0f - 15f, fuente), LanguageManager.Instance.ReadKey("Perfect Race") + ": " + escenario.getPremioCarreraPerfecta(jugador.getLevel()) + " " + LanguageManager.Instance.ReadKey("credits") + ".");
                    pos_linea++;
                }
                //Mensaje final
                GUI.Label(new Rect(15, height - pos_botones - 20 - 2 * fuente, width, fuente), LanguageManager.Instance.ReadKey("Total rewards") + ": " + creditosExtra + " " + LanguageManager.Instance.ReadKey("credits") + ".");

                // With no popularity change there is nothing to animate, so the final value is
                // drawn straight away.
                if (popularidadExtra == 0)
                {
                    tiempoMostrarProgreso = 0f;
                }
                if (tiempoMostrarProgreso <= 0f)
                {
                    DrawProgress(new Rect(15, height - pos_botones - 20 - fuente, width - 30, fuente), Mathf.Clamp(jugador.getApoyo() + popularidadExtra, 0f, 100f) / 100f);
                    GUI.Label(new Rect(15, height - pos_botones - 20 - fuente, width - 30, fuente), LanguageManager.Instance.ReadKey("Popularity") + ": " + (popularidadExtra < 0f ? string.Empty : "+") + String.Format("{0:0.0}", popularidadExtra) + "%", GUI.skin.GetStyle("LabelPopularity"));
                }
                else
                {
                    // tiempoMostrarProgreso starts at 3. The first second shows +0.0%, and the
                    // last two seconds ease from 0 up to popularidadExtra.
                    if (tiempoMostrarProgreso <= 2f)
                    {
                        if (!audio.isPlaying)
                        {
                            audio.PlayOneShot(sonidoBotones);
                        }
                        // The foreground texture is swapped only for this draw and then restored,
                        // so other bars keep their normal look.
                        Texture oldProgressFore = progressForeground;
                        if (popularidadExtra < 0f)
                        {
                            progressForeground = progressDecrementar;
                        }
                        else
                        {
                            progressForeground = progressAumentar;
                        }
                        float increase = Mathf.Lerp(0f, popularidadExtra, (2f - tiempoMostrarProgreso) / 2f);
                        DrawProgress(new Rect(15, height - pos_botones - 20 - fuente, width - 30, fuente), Mathf.Clamp(jugador.getApoyo() + increase, 0f, 100f) / 100f);
                        GUI.Label(new Rect(15, height - pos_botones - 20 - fuente, width - 30, fuente), LanguageManager.Instance.ReadKey("Popularity") + ": " + (popularidadExtra < 0f ? string.Empty : "+") + String.Format("{0:0.0}", increase) + "%", GUI.skin.GetStyle("LabelPopularity"));
                        progressForeground = oldProgressFore;
                    }
                    else
                    {
                        DrawProgress(new Rect(15, height - pos_botones - 20 - fuente, width - 30, fuente), Mathf.Clamp(jugador.getApoyo(), 0f, 100f) / 100f);
                        GUI.Label(new Rect(15, height - pos_botones - 20 - fuente, width - 30, fuente), LanguageManager.Instance.ReadKey("Popularity") + ": +0.0%", GUI.skin.GetStyle("LabelPopularity"));
                    }
                    tiempoMostrarProgreso -= Time.deltaTime;
                }

                //Botones de pie
                if (boton(new Rect(15, height - pos_botones - 10, width / 5.0f, pos_botones), "Rate Game"))
                {
                    Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.SpaceRacer");
                }

                if (boton(new Rect(25 + width / 5.0f, height - pos_botones - 10, width / 5.0f, pos_botones), "Like!"))
                {
                    Application.OpenURL("https://www.facebook.com/spaceracer.example");
                }

                if (boton(new Rect(width * 0.8f - 15, height - pos_botones - 10, width / 5.0f, pos_botones), "Continue"))
                {
                    // Credits and popularity are applied and saved here, not when the race ends.
                    // Zeroing popularidadExtra stops the bar from adding the change again on later
                    // frames.
                    repartirPuntos();
                    popularidadExtra = 0f;
                    // If repartirPuntos reached a new rank or the Hall of Fame, its screen is shown
                    // before the hangar is loaded.
                    if (!nuevoNivel && !salonFama)
                    {
                        m_AdMobController.GetComponent<AdMobController>().HideBanner();
                        AdBuddizBinding.showAd();
                        Application.LoadLevel("Hangar");
                    }
                }
                GUI.EndGroup();
			}
			//Caja informativa por nuevo nivel de apoyo o Hall of Fame
			else
			{
				float width = Screen.width/2f;
				float height = Screen.height/1.5f;
				float x = (Screen.width - width)/2;
				float y = (Screen.height - height)/2;
				
				GUI.BeginGroup(new Rect(x, y, width, height));
				string texto = string.Empty;
				
				// Uses a different font scale from the report box above, based on a 480 px width.
				float fuente = fontSizes[fuenteSeleccionada] + 8f * (Screen.width / 480f);
				if(nuevoNivel)
				{
					box(new Rect(0, 0, width, height), "NEW RANK!");
					texto = LanguageManager.Instance.readText("TextoNuevoRango");
					texto += '\n' + LanguageManager.Instance.ReadKey("Your new rank is")+": "+jugador.nombreLevel()+'\n';
				}
				else
				{
					box(new Rect(0, 0, width, height), "HALL OF FAME!");
					texto = LanguageManager.Instance.readText("TextoHallOfFame");
				}

				GUI.Label(new Rect(10, fuente, width - 20, height/2), texto);
				
				//Boton continuar
				if(boton(new Rect(width*0.3333f, height - 40, width/3f, 30), "Continue"))
				{
					m_AdMobController.GetComponent<AdMobController>().HideBanner();
					AdBuddizBinding.showAd();
					Application.LoadLevel("Hangar");
				}
				GUI.EndGroup();
			}
		}	
	}
	
	//Función para la creación del escenario
	private void crearEscenario()
	{
		//El escenario ya está creado como GameObject en la escena
	}
	
	//Función para la carga de Waypoints desde el Escenario
	private void cargarWaypoints()
	{
		int numeroWP = escenario.getNumWaypoints();
		// There are numWP + 1 waypoints, named WP0 to WPn in the scene. WP0 is the start and
		// finish line.
		waypoints = new GameObject[numeroWP + 1];
		for(int i = 0; i <= numeroWP; i++)
		{
			waypoints[i] = GameObject.Find("WP" + i);
			
            string nombremalla = "waypointmesh";
            if(i == 0)
            {
                nombremalla = "waypointmeshMeta";
            }

			GameObject waypointmesh = (GameObject) Instantiate(Resources.Load(nombremalla, typeof(GameObject)));
			waypointmesh.name = "WPMesh" + i;
			waypointmesh.transform.parent = waypoints[i].transform;
			waypointmesh.transform.localPosition = Vector3.zero;
			waypointmesh.transform.localRotation = Quaternion.identity;
			
			if(i == 0)
			{
				// The finish gate is tinted green and every other gate red. Material slot 1 is the
				// one that gets the tint.
				waypointmesh.renderer.materials[1].color = Color.green;
			}
			else
			{
				waypointmesh.renderer.materials[1].color = Color.red;
			}
		}
		
	}
	
	//Función para obtener un waypoint por su índice
	public GameObject getWaypoint(int indice)
	{
		return waypoints[indice];
	}

	//Función para mostrar el circuito a seguir en el mapa durante la carrera
    private void mostrarCircuito()
    {
        int numWP = escenario.getNumWaypoints();
        // Ten samples are taken per spline segment, plus one closing sample. For example, 4
        // waypoints give 5 × 10 + 1 = 51 samples, which means 102 vertices.
        int numSubdivisiones = (numWP + 1) * 10 + 1;
        Vector3[] vertices = new Vector3[numSubdivisiones * 2];
        Vector2[] coordsTextura = new Vector2[numSubdivisiones * 2];

        Matrix4x4 matrizConversionLocal = goCircuito.transform.worldToLocalMatrix;
        Vector3 pos_anterior = waypoints[0].transform.position - new Vector3(0f, 5f, 0f);

        float distancia_recorrida = 0;

        for (int wp = 0; wp < (numWP + 1); wp++)
        {
            for (int posicion = 0; posicion < 10; posicion++)
            {
				// The second argument picks segment wp, and the parameter runs from wp to wp + 0.9
				// inside it.
				Vector2 posicion_2d = getValorSpline(wp + 0.1f * posicion, wp);
				Vector3 posicion_actual = new Vector3(posicion_2d.x, 15f, posicion_2d.y);
				
				// A point 0.001 further along the curve gives the local direction, and the
				// ribbon's sideways edge is built from it.
				Vector2 posicion_2d2 = getValorSpline(wp + 0.1f * posicion + 0.001f, wp);
				Vector3 posicion_actual2 = new Vector3(posicion_2d2.x, posicion_actual.y, posicion_2d2.y);
				
                //Obtiene la derecha del camino
                Vector3 observador = posicion_actual2-posicion_actual;
                Vector3 direccion = observador.normalized;

                //Primer vertice de la pareja, vertice del límite izquierdo del circuito
                Vector3 vertice1 = posicion_actual + Vector3.Cross(direccion, Vector3.up) * (-40f);
                //Segundo vertice de la pareja, vertice del límite derecho
                Vector3 vertice2 = posicion_actual + Vector3.Cross(direccion, Vector3.up) * 40f;

                // This adds squared step lengths, not distances, so the texture's v coordinate
                // grows with the square of each step.
                distancia_recorrida += (posicion_actual - pos_anterior).sqrMagnitude;

                //Añade el vértice y el número del vértice
                vertices[2 * (10 * wp + posicion)] = matrizConversionLocal.MultiplyPoint(vertice1);
                vertices[2 * (10 * wp + posicion) + 1] = matrizConversionLocal.MultiplyPoint(vertice2);
                
                float v_tex = distancia_recorrida/1600f;
                coordsTextura[2 * (10 * wp + posicion)] = new Vector2(v_tex,0);
                coordsTextura[2 * (10 * wp + posicion) + 1] = new Vector2(v_tex,1);

                //Antes de pasar al siguiente punto, asigna el punto actual como el anterior
                pos_anterior = posicion_actual;
            }
        }

        //Último vértice
        vertices[2 * (numWP+1)*10] = vertices[0];
        vertices[2 * (numWP+1)*10 + 1] = vertices[1];
        distancia_recorrida += (waypoints[0].transform.position - new Vector3(0f, 5f, 0f) - pos_anterior).sqrMagnitude;

        float v_tex2 = distancia_recorrida / 1600f;
        coordsTextura[2*(numWP +1)*10] = new Vector2(v_tex2,0);
        coordsTextura[2*(numWP +1)*10 + 1] = new Vector2(v_tex2,1);
        
        //Generación de los triángulos de la malla
        int[] triangulos = new int[(numSubdivisiones - 1) * 2 * 3];

        // Each step joins two consecutive vertex pairs into a quad made of two triangles. For
        // example, 51 samples give 50 quads and 300 indices.
        for (int i = 0; i < ((numSubdivisiones - 1) * 2 * 3) / 6; i++)
        {
            triangulos[i * 6] = i * 2;
            triangulos[i * 6 + 1] = i * 2 + 1;
            triangulos[i * 6 + 2] = i * 2 + 2;

            triangulos[i * 6 + 3] = i * 2 + 2;
            triangulos[i * 6 + 4] = i * 2 + 1;
            triangulos[i * 6 + 5] = i * 2 + 3;
        }

        //Aplicación de la malla
        mallaCircuito.mesh.vertices = vertices;
        mallaCircuito.mesh.uv = coordsTextura; //Asigna coordenadas de textura
        mallaCircuito.mesh.triangles = triangulos;
    }
    private void crearNaves()
	{
		string prefijoLow = string.Empty;
		// Small screens or low quality settings load the "Low" prefab variants.
		if(Screen.width <= 512 || DetailManager.Instance.GetQuality() < 2)
		{
			prefijoLow = "Low";
		}
		
		NaveJugador naveElegida = (NaveJugador) jugador.getNave();
		ModeloNave modelo = naveElegida.getModelo();
		//Nave jugador
		GameObject naveJugador = GameObject.Find("NaveJugador");
		naveJugador.GetComponent<NaveJugador>().copiar(naveElegida);
		// The player's ship takes grid slot 0.
		naveJugador.GetComponent<NaveJugador>().inicializarNave(num_vueltas, 0, this, escenario.getNumWaypoints(), escenario.getDensidadAtmosfera());
		GameObject naveObj = (GameObject) Instantiate(Resources.Load(modelo.getNombrePrefab()+prefijoLow, typeof(GameObject)));
		naveObj.name = "spaceship0";
		naveObj.transform.parent = GameObject.Find("ElementosMoviles").transform;
		naveObj.transform.localPosition = Vector3.zero;
		SphereCollider colisiones = (SphereCollider) naveJugador.AddComponent("SphereCollider");
		Rigidbody masa = (Rigidbody) naveJugador.AddComponent("Rigidbody");
		// The large angular drag strongly damps the player's spinning after collisions. Freezing Y
		// and the X/Z rotations keeps every ship flat on the track plane.
		masa.mass = 1000f;
		masa.useGravity = false;
		masa.angularDrag = 1000f;
		masa.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		// Radius 7.75 on each ship is why distancia_colision is 15.5, since the two radii touch at
		// that distance.
		colisiones.radius = 7.75f;
		
		naves[0] = GameObject.Find("NaveJugador");
		sanciones[0] = 0;
		//Naves maquina
		for(int i = 1; i < num_naves; i++)
		{
			GameObject nave = new GameObject("Nave"+i);
			GameObject objetoEscudo = (GameObject) Instantiate(Resources.Load("EsferaEscudo", typeof(GameObject)));
			objetoEscudo.name = "EsferaEscudo"+i;
			objetoEscudo.transform.parent = nave.transform;
			objetoEscudo.renderer.enabled = false;
			nave.AddComponent("NaveMaquina");
			modelo = new ModeloNave();
			// Ships 3 to 5 get random models and levels. Random.Range with int arguments leaves
			// out the upper bound, so the model runs from 1 to getMaxModelo() and the levels from
			// 0 to num_niveles - 1.
			if(i > 2)
			{
				modelo.cargarModelo(UnityEngine.Random.Range(1, escenario.getMaxModelo()+1));
                nave.GetComponent<NaveMaquina>().setModelo(modelo);
				nave.GetComponent<NaveMaquina>().setNivelAceleracion(UnityEngine.Random.Range(0, NaveJugador.num_niveles));
				nave.GetComponent<NaveMaquina>().setNivelGiro(UnityEngine.Random.Range(0, NaveJugador.num_niveles));
				nave.GetComponent<NaveMaquina>().setNivelTurbo(UnityEngine.Random.Range(0, NaveJugador.num_niveles));
				nave.GetComponent<NaveMaquina>().setNivelBooster(UnityEngine.Random.Range(0, Nave.max_nivel_booster));
			}
			else if(i == 1)
			{
				// Ship 1 is the strongest rival: it always gets the highest model and num_niveles
				// in every level, one above anything the random range can give.
				modelo.cargarModelo(UnityEngine.Random.Range(escenario.getMaxModelo(), escenario.getMaxModelo()+1));
                nave.GetComponent<NaveMaquina>().setModelo(modelo);
				nave.GetComponent<NaveMaquina>().setNivelAceleracion(NaveJugador.num_niveles);
				nave.GetComponent<NaveMaquina>().setNivelGiro(NaveJugador.num_niveles);
				nave.GetComponent<NaveMaquina>().setNivelTurbo(NaveJugador.num_niveles);
				nave.GetComponent<NaveMaquina>().setNivelBooster(Nave.max_nivel_booster);
			}
			else if(i == 2)
			{
				//La tercera es la del jugador
				modelo = naveElegida.getModelo();
                nave.GetComponent<NaveMaquina>().setModelo(modelo);
				nave.GetComponent<NaveMaquina>().copiar(naveElegida);
			}
			nave.GetComponent<NaveMaquina>().inicializarNave(num_vueltas, i, this, escenario.getNumWaypoints(), escenario.getDensidadAtmosfera());
			nave.GetComponent<NaveMaquina>().objeto_escudo = objetoEscudo;
			nave.GetComponent<NaveMaquina>().raceManager = this;
			naves[i] = nave;
			colisiones = (SphereCollider) nave.AddComponent("SphereCollider");
			masa = (Rigidbody) nave.AddComponent("Rigidbody");
			masa.mass = 1000f;
			masa.useGravity = false;
			masa.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
			masa.angularDrag = 10f;
			colisiones.radius = 7.75f;
			
			GameObject objetoNave = (GameObject) Instantiate(Resources.Load(modelo.getNombrePrefab()+prefijoLow, typeof(GameObject)));
			objetoNave.name = "spaceship"+i;
			objetoNave.transform.parent = nave.transform;
			
			sanciones[i] = 0;
		}
	}
	
	//Función de colocación en parrilla de salida
	private void crearParrillaSalida()
	{
		// This shuffles grid slots 1 to 6 by drawing one at random and filling the gap with the
		// last slot still unused.
		int[] numeros = {0, 0, 0, 0, 0, 0};
		int[] contenido_donde_quedan = {1, 2, 3, 4, 5, 6};
		int actual = 5;
		
		for(int i = 0; i < num_naves; i++)
		{
			int donde = UnityEngine.Random.Range(0, actual);
			numeros[i] = contenido_donde_quedan[donde];
			contenido_donde_quedan[donde] = contenido_donde_quedan[actual];
			actual--;

            Vector3 pos_parr = waypoints[0].transform.position + new Vector3(0f, 0f, -127f);
            int numero_par = numeros[i];
            // Odd slots sit 40 units to the side and 5 units further back. For example, slot 3
            // gives x = 40 and z = -(40 + 5) = -45, measured from a point 127 behind WP0.
            naves[i].transform.position = new Vector3((numero_par % 2) * 40, 0f, - (((numero_par - 1) / 2) * 40 + (numero_par % 2) * 5)) + pos_parr;
            // The 90° turn around Y lines each ship up with the start direction.
            naves[i].transform.Rotate(90.0f * Vector3.up);
        }
	}

	
	//Función de comprobación de colisiones entre naves
	private void comprobarColisiones()
	{
		//Se le asigna la posición significa que no se ha dado una predicción de colisión
		GameObject[] naves_posicion = new GameObject[num_naves];
		//Se le asigna un tiempo de 10000 segundos al igual que la posición se usa para saber si hay o no predicción
		float[] colision_tiempos = new float[num_naves];
		
		// Each pair of ships is checked once, with j > i. Distances are compared squared so no
		// square root is needed.
		for(int i = 0; i < num_naves-1; i++)
		{
			GameObject una_nave = naves[i];
			//Si se trata de la nave jugador, debe almacenarse siempre en el array, para que una nave máquina pueda realizar la comprobación
			if(i==0)
			{
				// 10000 s means no predicted collision. The player's row starts filled so any
				// computer ship paired with it gets a value.
				colision_tiempos[i] = 10000.0f;
			}
			float predictionAwareness = distancia_aviso_colision * distancia_aviso_colision;
			for(int j = i+1; j < num_naves; j++)
			{
				GameObject otra_nave = naves[j];
                
				//Comprobación con la distancia actual
				float distance = (una_nave.transform.position - otra_nave.transform.position).sqrMagnitude;
				float predictionTime =  predictNearestApproachTime(una_nave, otra_nave);
				//Si las naves están ya cerca o próximas a una colisión
				if(predictionTime >= 0 && (distance <= predictionAwareness || predictionTime <= 3))
				{
                    float min_separation = computeNearestApproachPositions(una_nave, otra_nave, predictionTime);
                    if (min_separation <= distancia_colision * distancia_colision)
                    {
                        if (predictionTime < colision_tiempos[i])
                        {
                            colision_tiempos[i] = predictionTime;
                            naves_posicion[i] = otra_nave;
                        }
                        // For pairs that include the player, the computer ship's entry is always
                        // overwritten with this pair's result, even if an earlier pair gave a
                        // sooner time.
                        if (predictionTime < colision_tiempos[j] || i == 0)
                        {
                            colision_tiempos[j] = predictionTime;
                            naves_posicion[j] = una_nave;
                        }
                    }
                    else if (i == 0)
                    {
                        //No tiene colision prediccion
                        colision_tiempos[j] = 10000.0f;
                    }
				}
				else if(i == 0)
				{
                    //No comprueba colision
                    colision_tiempos[j] = 10000.0f;
                }
                
			}
		}
		
		//Por rendimiento no se usa el bucle para hacer la comprobación siguiente
		for(int i = 1; i < num_naves; i++)
		{
            NaveMaquina nave = naves[i].GetComponent<NaveMaquina>();
            // Anything below 9000 means a real prediction was stored instead of the 10000 s
            // marker. Only computer ships get warned.
            if (colision_tiempos[i] < 9000.0f)
            {
                nave.avisoColision(naves_posicion[i], colision_tiempos[i]);

            }
		}
	}
	
	//Función para calcular las posiciones al finalizar la carrera
	private void finalizarCarrera()
	{
		en_carrera = false;
        posiciones_finales = new int[num_naves];
        posiciones_carrera = new int[num_naves];
        for (int i = 0; i < num_naves-1; i++)
        {
            GameObject una_nave = naves[i];

            Nave nave;
            if (i == 0)
            {
                nave = una_nave.GetComponent<NaveJugador>();
                posiciones_finales[i] = 1;
                posiciones_carrera[i] = 1;
            }
            else
            {
                nave = una_nave.GetComponent<NaveMaquina>();
            }

            //Calculo de posiciones finales, sumando a los tiempos las sanciones
            float tiempo_nave = nave.getTiempoFinal();
            float sancion_nave = sanciones[i];

            for (int j = i + 1; j < num_naves; j++)
            {
                GameObject otra_nave = naves[j];
                float tiempo_otra_nave = otra_nave.GetComponent<NaveMaquina>().getTiempoFinal();
                float sancion_otra_nave = sanciones[j];

                if (tiempo_nave + sancion_nave > tiempo_otra_nave + sancion_otra_nave)
                {
                    //Aumenta la posición de la nave
                    posiciones_finales[i]++;
                    if (i == 0)
                    {
                        posiciones_finales[j] = 1;
                    }
                }
                else if (i == 0)
                {
                    posiciones_finales[j] = 2;
                }
                else
                {
                    //Aumenta la posición de la otra nave
                    posiciones_finales[j]++;
                }

                //Calculo de posiciones en carrera, sin sumar las sanciones
                if (tiempo_nave > tiempo_otra_nave)
                {
                    //Aumenta la posición de la nave
                    posiciones_carrera[i]++;
                    if (i == 0)
                    {
                        posiciones_carrera[j] = 1;
                    }
                }
                else if (i == 0)
                {
                    posiciones_carrera[j] = 2;
                }
                else
                {
                    //Aumenta la posición de la otra nave
                    posiciones_carrera[j]++;
					
                }
            }
        }
		
		//Calcula los logros del jugador
		actualizarLogros();
		
		final_carrera = true;
		// Starts the 3-second popularity animation on the results screen.
		tiempoMostrarProgreso = 3f;

        //Ad
        m_AdMobController.GetComponent<AdMobController>().ShowBanner();
		
		//Giftiz
		if(escenario.getIdEscenario() == 1)
		{
			GiftizBinding.missionComplete();
		}
	}

	//Función para la asignación de extras al jugador
	private void repartirPuntos()
	{
		//Añade progreso al jugador
		jugador.sumarCreditos(creditosExtra);
		jugador.sumarApoyo(popularidadExtra);
		//Comprueba si ha llegado a la popularidad necesaria para un nuevo nivel o el Hall of Fame
		if(jugador.getApoyo() >= 100)
		{
			// Ranks below 3 advance to a new rank. At rank 3 or above, reaching 100% popularity
			// leads to the Hall of Fame instead.
			if(jugador.getLevel() < Jugador.max_level)
			{
				nuevoNivel = true;
				jugador.newLevel();
			}
			else
			{
				salonFama = true;
			}
		}
		//Añade los resultados de esta carrera a los datos del jugador
		jugador.setResultadoCarrera(escenario.getIdEscenario(), podio, victoria, recordVuelta, recordCarrera, vueltaPerfecta, carreraPerfecta, salonFama);
		// The player data is saved after the rank change and the race results are stored, so both
		// are kept.
		jugador.guardarJugador();
	}
	//Función para calcular el tiempo de la colisión entre dos naves
	private float predictNearestApproachTime(GameObject nave1, GameObject nave2)
	{
		Vector3 nave1_velocidad = nave1.rigidbody.velocity;
		Vector3 nave2_velocidad = nave2.rigidbody.velocity;
		
		// This finds the time of closest approach when both ships keep their current velocities.
		// It is the projection of the position gap onto the direction of their relative velocity,
		// divided by the relative speed.
		Vector3 velocidad_relativa = (nave2_velocidad - nave1_velocidad);
		float velocidad_rel = velocidad_relativa.magnitude;
		
		//Si la velocidad es igual a 0, las naves se mueven a la misma velocidad y no hay predicción de colisión, se devuelve 0.0 como valor.
		if(velocidad_rel == 0)
		{
			// With equal velocities the gap never changes. Returning 0 makes
			// computeNearestApproachPositions use the current separation.
			return 0f;
		}
		
		//Normalizamos el vector y conseguimos la dirección de la velocidad
		Vector3 direccion_velocidad = velocidad_relativa.normalized;
		
		//Conseguimos el vector de distancia
		Vector3 diferencia_posiciones = nave1.transform.position - nave2.transform.position;
		
		//Proyectamos el vector de la distancia sobre la dirección de la velocidad relativa
		//Del resultado obtenemos la distancia proyectada
		float distancia_proyectada = Vector3.Dot(direccion_velocidad, diferencia_posiciones);
		
		//Calculamos el tiempo de encuentro con la división de la distancia proyectada entre la velocidad relativa.
		return distancia_proyectada/velocidad_rel;
	}
	
	//Función para el cálculo de la posición en predicción de colisión
	private float computeNearestApproachPositions(GameObject nave1, GameObject nave2, float time)
	{
		Vector3 direccion_nave1 = nave1.rigidbody.velocity * time;
		Vector3 direccion_nave2 = nave2.rigidbody.velocity * time;
		
		Vector3 posicion_nave1 = nave1.transform.position + direccion_nave1;
		Vector3 posicion_nave2 = nave2.transform.position + direccion_nave2;
		
		// Returns the squared distance at that time. Callers compare it to a squared threshold.
		return (posicion_nave1 - posicion_nave2).sqrMagnitude;
	}

	//Inicializa el spline
    public void inicializarSpline()
    {
        int numeroWP = escenario.getNumWaypoints();
        // There are numWP + 2 knots: WP0, WP1 to WPn, then WP0 again, so the curve closes the lap.
        // For example, 4 waypoints give 6 knots.
        spline_t = new float[numeroWP + 2];
        spline_y = new Vector2[numeroWP + 2];
        spline_h = new float[numeroWP + 2];
        spline_z = new Vector2[numeroWP + 2];

        calcularSpline(0);
    }

    //no hace falta el actualizado para velocidad constante
    private void calcularSpline(int wp)
    {
        int numeroWP = escenario.getNumWaypoints();
        //y_t[0]
        spline_y[0] = new Vector2(waypoints[0].transform.position.x, waypoints[0].transform.position.z);
        spline_t[0] = 0;

        int nWP = numeroWP + 2;
        int posActual = 1;

        for (int i = 1; i < nWP; i++)
        {
            // The knots are spaced one unit apart, so every h is 1 and segment i covers parameter
            // values from i to i + 1.
            spline_t[i] = spline_t[i - 1] + 1;
            Vector3 vectorpos = waypoints[posActual].transform.position;
            spline_y[i] = new Vector2(vectorpos.x, vectorpos.z);

            posActual++;
            // After the last waypoint the index wraps back to WP0, which gives the repeated
            // closing knot.
            if (posActual == (numeroWP + 1))
            {
                posActual = 0;
            }
        }

        Vector2[] b = new Vector2[nWP];
        for (int i = 0; i < nWP - 1; i++)
        {
            spline_h[i] = spline_t[i + 1] - spline_t[i];
            //b is signed 2nd derivative
            b[i] = ((6 * (spline_y[i + 1] - spline_y[i])) / spline_h[i]);
        }

        //tridiagonal solving
        float[] u = new float[nWP];
        Vector2[] v = new Vector2[nWP];
        // Forward elimination of the tridiagonal system for the inner second derivatives, from 1
        // to nWP - 2.
        u[1] = 2 * (spline_h[0] + spline_h[1]);
        v[1] = b[1] - b[0];

        for (int i = 2; i < nWP - 1; i++)
        {
            u[i] = 2 * (spline_h[i] + spline_h[i - 1]) - ((spline_h[i - 1] * spline_h[i - 1]) / u[i - 1]);
            v[i] = (b[i] - b[i - 1]) - ((spline_h[i - 1] * v[i - 1]) / u[i - 1]);
        }
        //z is the standarized spline (relative to 0)
        spline_z[nWP - 1] = Vector2.zero;
        for (int i = nWP - 2; i > 0; i--)
        {
            spline_z[i] = (v[i] - (spline_h[i] * spline_z[i + 1])) / u[i];
        }
        spline_z[0] = Vector2.zero;
    }
	
	//Función para calcular la posición en el recorrido del segmento i a partir de un valor [0, NumeroWaypoints+1]
	public Vector2 getValorSpline(float valor_x, int i = 0)
	{
        int numeroWP = escenario.getNumWaypoints();
        int pos1 = i+1;
        // Past the last knot the index wraps to 0. Callers that stay within segments 0 to numWP
        // never reach this.
        if (pos1 > (numeroWP + 1))
        {
            pos1 = 0;
        }
        Vector2 a = 1 / (6 * spline_h[i]) * (spline_z[pos1] - spline_z[i]);
        Vector2 b = spline_z[i] / 2;
        Vector2 c = -spline_h[i] * spline_z[pos1] / 6 - spline_h[i] * spline_z[i] / 3 + (spline_y[pos1] - spline_y[i]) / spline_h[i];
        Vector2 d = spline_y[i];

        // This evaluates the segment's cubic in Horner form with s = valor_x - t_i. At s = 0 it
        // returns the knot position itself.
        return d + (valor_x - spline_t[i]) * (c + (valor_x - spline_t[i]) * (b + (valor_x - spline_t[i]) * a));
	}
	
	//Función para dibujar la barra de velocidad
	private void DrawSpeed(Rect posicion, float progreso)
	{
		progressBackgroundTexture.pixelInset = posicion;
		
        float width = posicion.width * Mathf.Clamp(progreso, 0f, 1f);
        // The filled part is never narrower than 50 px, so even zero speed shows a stub.
        if (width < 50f)
        {
            width = 50f;
        }
		progressForegroundTexture.pixelInset = new Rect(posicion.x, posicion.y, width, posicion.height);
		// The colour fades from green to red as speed rises, and is halved to darken it.
		progressForegroundTexture.color = Color.Lerp(Color.green, Color.red, progreso)/2;
	}
	
	//Dibuja el botón de boster y las barras de aceleración y frenado
	private bool DrawBooster()
	{
		bool activarBooster = false;
		
		float cargaBooster = naves[0].GetComponent<NaveJugador>().getTiempoCargaBooster();
		
		// While boosting, the charge bar is measured against the full booster duration, not the
		// current charge time.
		if(naves[0].GetComponent<NaveJugador>().usandoBooster())
		{
			cargaBooster = NaveJugador.tiempo_uso_booster;
		}
		
		float size = 64;
		if(Screen.width > 900)
		{
			// Above 900 px the button scales with width, at 64 px per 800 px. For example, 1600 px
			// wide gives 128.
			size = Screen.width*size/800;
		}
		
		// The booster button sits just above the accelerate area.
		float y = rectangulo_acelerar.yMin - size;
		
		float porcentaje_carga = Mathf.Clamp(naves[0].GetComponent<NaveJugador>().getTiempoBooster()/cargaBooster,0f,1f);
		if(GUI.Button(new Rect(Screen.width-size, y, size, size), texturaBoosterVacio))
		{
			activarBooster = true;
		}
		Texture textura_booster = texturaBoosterLleno;
		if(porcentaje_carga >= 1f)
		{
			textura_booster = texturaBoosterCompleto;
		}
		// The fill grows from the button's centre outward, scaled by the charge percentage.
		GUI.DrawTexture(new Rect(Screen.width-size, y + (size - size*porcentaje_carga)/2, size, (size*porcentaje_carga)), textura_booster, ScaleMode.ScaleAndCrop);
		
		GUI.DrawTexture(rectangulo_acelerar, texturaAcelerar, ScaleMode.ScaleToFit);
		GUI.DrawTexture(rectangulo_decelerar, texturaDecelerar, ScaleMode.ScaleToFit);
		
		return activarBooster;
	}
	
	//Función para comunicar la actualización de la posición de cada nave por los waypoints
	public void cruzoWP(int idNave, bool fallo, float tiempo_wp, int wp, int numero_vuelta)
	{
		if(fallo)
		{
			if(idNave == 0)
			{
				mostrar_sancion = 1;
				audio.PlayOneShot(sonidoFalloPuerta, 1f);
			}
			// Each missed gate adds 3 s to that ship's final time. Computer ships are penalised
			// too, but only the player sees or hears it.
			sanciones[idNave] += 3.0f;
		}
		else if(idNave == 0)
		{
			audio.PlayOneShot(sonidoPuerta, 1f);
		}
		actualizarPosicionesWP(idNave, tiempo_wp, wp, numero_vuelta);
	}
	
	protected void actualizarPosicionesWP(int idNave, float tiempo, int wp, int numero_vuelta)
	{
		int posicion = 1;
		Nave nave;
		if(idNave == 0)
		{
			nave = naves[idNave].GetComponent<NaveJugador>();
			// Player updates clear the neighbours first. They are set again from this pass.
			id_nave_anterior = -1;
			id_nave_posterior = -1;
		}
		else
		{
			nave = naves[idNave].GetComponent<NaveMaquina>();
		}
		int auxAnterior = -1;
		int auxPosterior = -1;
		float tiempo_propio = nave.getTiempoWP(numero_vuelta, wp);

		//Comprueba las posiciones de las otras naves
		for(int i = 0; i < num_naves; i++)
		{
			if(i != idNave)
			{
				Nave nave2;
				if(i == 0)
				{
					nave2 = naves[i].GetComponent<NaveJugador>();
				}
				else
				{
					nave2 = naves[i].GetComponent<NaveMaquina>();
				}
				float tiempo_otro = nave2.getTiempoWP(numero_vuelta, wp);
				int pos_otro = nave2.getPosicionWP(numero_vuelta, wp);

				//Actualiza la posición de la nave
				if(pos_otro > 0)
				{
					// Ships that already passed this gate earlier push this ship back to one place
					// behind them. A time of 0 or less counts as not passed.
					if(tiempo_otro > 0 && tiempo_otro < tiempo_propio)
					{
						if(pos_otro >= posicion)
						{
							auxAnterior = i;
							posicion = pos_otro + 1;
						}
						if(idNave == 0)
						{
							// When the player passes a gate behind a computer ship, that ship
							// slows by up to 5% as the gap grows toward 3 s. A computer ship ahead
							// of the player is the reverse case and speeds up by up to 30%.
							naves[i].GetComponent<NaveMaquina>().setVariacionAtributos(Mathf.Lerp( 1f, 0.95f, Mathf.Clamp(tiempo_propio - tiempo_otro, 0,3)/3));
						}
						else if(i == 0)
						{
							naves[idNave].GetComponent<NaveMaquina>().setVariacionAtributos(Mathf.Lerp( 1f, 1.3f, Mathf.Clamp(tiempo_propio - tiempo_otro, 0,3)/3));
						}

					}
					else
					{
						//Aumenta la posición de la otra nave
						pos_otro++;
						nave2.setPosicionWP(numero_vuelta, wp, pos_otro);
						if(pos_otro == posicion+1)
						{
							auxPosterior = i;
						}
						if(i == 0)
						{
							naves[idNave].GetComponent<NaveMaquina>().setVariacionAtributos(Mathf.Lerp( 1f, 0.95f, Mathf.Clamp(tiempo_otro - tiempo_propio, 0,3)/3));
						}
						else if(idNave == 0)
						{
							naves[i].GetComponent<NaveMaquina>().setVariacionAtributos(Mathf.Lerp( 1f, 1.3f, Mathf.Clamp(tiempo_otro - tiempo_propio, 0,3)/3));
						}
					}
				}
			}
		}
		nave.setPosicionWP(numero_vuelta, wp, posicion);
		
		if(idNave == 0)
		{
			posicion_sector = posicion;
			id_nave_anterior = auxAnterior;
			id_nave_posterior = auxPosterior;
			actualizarTextoWP();
		}
		else
		{
			// If this computer ship passed right after the player, it becomes the ship behind. If
			// it went ahead of the player's stored place, it becomes the ship ahead and the
			// player's sector place drops by one.
			if(auxAnterior == 0)
			{
				id_nave_posterior = idNave;
				actualizarTextoWP();
			}
			if(auxPosterior == 0)
			{
				id_nave_anterior = idNave;
				posicion_sector = posicion + 1;
				actualizarTextoWP();
			}
		}

	}
	
	private void actualizarTextoWP()
	{
		// Every row is written below, empty where nothing is shown. Before the player's first gate
		// the rows stay as Start left them, empty.
		//Si es anterior al primer WP no lo mostrará
		int ultimo_waypoint = naves[0].GetComponent<NaveJugador>().getUltimoWP();
		if(ultimo_waypoint < 0)
		{
			return;
		}
		int numeroVuelta = naves[0].GetComponent<NaveJugador>().getNumeroVuelta();
		float tiempo = naves[0].GetComponent<NaveJugador>().getTiempoWP(numeroVuelta, ultimo_waypoint);
		float tiempo_anterior;
		
		//Texto la posición anterior
		if(posicion_sector > 1 && id_nave_anterior > 0)
		{
			tiempo_anterior = naves[id_nave_anterior].GetComponent<NaveMaquina>().getTiempoWP(numeroVuelta, ultimo_waypoint);
            textoPosicionSector[0,0] = textoOrdinal(posicion_sector-1);
            // This is the time gap to the ship ahead, read from its time at the same gate on the
            // same lap.
            textoPosicionSector[0,1] = String.Format("{0:00.00}", tiempo_anterior - tiempo );
		}
		else
		{
			textoPosicionSector[0,0] = string.Empty;
			textoPosicionSector[0,1] = string.Empty;
		}
		
		//Texto la posición actual
		int minutos = (int) (tiempo/60);
		float segundos = tiempo -  60f * minutos;
		textoPosicionSector[1,0] = textoOrdinal(posicion_sector);
		textoPosicionSector[1,1] = String.Format("{0:00}:{1:00.00}", minutos, segundos);
		
		//Texto posición posterior
		if(posicion_sector < num_naves && id_nave_posterior > 0)
		{
			float tiempo_posterior = naves[id_nave_posterior].GetComponent<NaveMaquina>().getTiempoWP(numeroVuelta, ultimo_waypoint);
			// A negative time means the ship behind hasn't reached this gate, so no gap is shown.
			if(tiempo_posterior >= 0)
			{
                textoPosicionSector[2, 0] = textoOrdinal(posicion_sector + 1);
                textoPosicionSector[2,1] = String.Format("{0:00.00}", tiempo_posterior - tiempo);
			}
			else
			{
				textoPosicionSector[2,0] = string.Empty;
				textoPosicionSector[2,1] = string.Empty;
			}
		}
		else
		{
			textoPosicionSector[2,0] = string.Empty;
			textoPosicionSector[2,1] = string.Empty;
		}
	}
	
	//Función para poner el texto referente al puesto en la clasificación
	private string textoOrdinal(int numero)
	{
        return LanguageManager.Instance.TextoOrdinal(numero);
	}
	
	//Función para inicializar los logros del usuario en la carrera
	private void inicializarLogros()
	{
		victoria = false;
		podio = false;
		recordVuelta = false;
		recordCarrera = false;
		vueltaPerfecta = false;
		carreraPerfecta = false;
		popularidadExtra = 0f;
		creditosExtra = 0;
	}
	
	//Función para actualizar los logros al finalizar la carrera
	private void actualizarLogros()
	{
		//Si hubo un podio en la carrera
		if(posiciones_finales[0] <= 3)
		{
			podio = true;
			if(posiciones_finales[0] == 1)
			{
				victoria = true;
			}
		}
		
		popularidadExtra += escenario.getPopularidad(jugador.getLevel(), posiciones_finales[0]);
		creditosExtra += escenario.getPremio(jugador.getLevel(), posiciones_finales[0]);
		
		//Comprueba si han habido records de vuelta, carrera, vuelta perfecta o carrera perfecta
		float mejorVuelta = 100000f;
		// A perfect race needs a win and every lap perfect. Any lap that isn't perfect clears it.
		carreraPerfecta = victoria;
		for(int i = 1; i <= num_vueltas; i++)
		{
			float tiempo = naves[0].GetComponent<NaveJugador>().getTiempoVuelta(i);
			int sanciones_tiempo = naves[0].GetComponent<NaveJugador>().sancionesVuelta(i);
			
			if(tiempo < mejorVuelta && sanciones_tiempo <= 0f)
			{
				mejorVuelta = tiempo;
			}
			
			if(naves[0].GetComponent<NaveJugador>().vueltaPerfecta(i))
			{
				vueltaPerfecta = true;
			}
			else
			{
				carreraPerfecta = false;
			}
		}
		
		// A tie with the stored best also counts as a record. The new best is written to
		// PlayerPrefs under the scenario id.
		recordVuelta = (mejorVuelta <= escenario.getMejorVuelta());
		float tiempoCarrera = naves[0].GetComponent<NaveJugador>().getTiempoFinal();
		// A race record is given only if the race had no penalties at all.
		recordCarrera = ( (tiempoCarrera <= escenario.getMejorCarrera()) && (sanciones[0] <= 0f) );
		
	
		//Recuerda el record de vueltas y carrera
		if(recordVuelta)
		{
			popularidadExtra += escenario.getPopularidadRecordVuelta(jugador.getLevel());
			creditosExtra += escenario.getPremioRecordVuelta(jugador.getLevel());
			PlayerPrefs.SetFloat("BestLap" + escenario.getIdEscenario() , mejorVuelta);
		}
		
		if(recordCarrera)
		{
			popularidadExtra += escenario.getPopularidadRecordCarrera(jugador.getLevel());
			creditosExtra += escenario.getPremioRecordCarrera(jugador.getLevel());
			PlayerPrefs.SetFloat("BestRace" + escenario.getIdEscenario(), tiempoCarrera );
		}
		
		if(vueltaPerfecta)
		{
			popularidadExtra += escenario.getPopularidadVueltaPerfecta(jugador.getLevel());
			creditosExtra += escenario.getPremioVueltaPerfecta(jugador.getLevel());
		}
		
		if(carreraPerfecta)
		{
			popularidadExtra += escenario.getPopularidadCarreraPerfecta(jugador.getLevel());
			creditosExtra += escenario.getPremioCarreraPerfecta(jugador.getLevel());
		}
	}
	
	//Función para reproducir el sonido de la colisión
	public void reproducirColision(float volumen)
	{
		// Collision sounds are skipped while any clip is playing on this source, so repeated hits
		// don't pile up.
		if(!audio.isPlaying)
		{
			audio.PlayOneShot(sonidoColision, volumen);
		}
	}
}
