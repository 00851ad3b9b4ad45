/*
 * Drives the hangar screen with Unity's immediate-mode GUI. OnGUI redraws everything each pass
 * from a few boolean mode flags: circuit selection, ship upgrades, achievements and the quit
 * question. Update handles Escape, the TRUCO timer and the launch animation. Jugador and Escenario
 * are shared singletons, so picking a circuit in either grid changes the Escenario that GO! races
 * on, and upgrades write back through Jugador. GO! runs comprobarCarrera and then sets
 * iniciar_carrera, after which OnGUI draws nothing and Update animates the ship and doors before
 * loading the circuit's scene. A five-step click sequence tracked by pasoTruco ends in a prompt
 * that grants credits and the maximum level.
 */
using UnityEngine;

/// <summary>
/// Inherits from Manager the notice state (mostrarAviso, textoAviso, anchoBotonAviso,
/// altoBotonAviso), the font table read through fontSizes[fuenteSeleccionada], and the boton, box,
/// label, aviso, pregunta and DrawProgress helpers used throughout.
/// </summary>
public class HangarManager : Manager {

	/// <summary>
	/// Inset subtracted from the left panel's width for its credit and rank buttons, so at 800
	/// pixels wide they are 160 - 10 = 150 wide.
	/// </summary>
	private const int margen_panel = 10;

	public GUISkin skinInterfaz;

	private Jugador jugador;
	private Escenario escenario;
	/// <summary>
	/// Scene object of the ship on display; null only until the first mostrarNave call, which Start
	/// makes.
	/// </summary>
	private GameObject naveActual;

	/// <summary>
	/// Set by the GO! button; once true, OnGUI draws nothing and Update runs the launch animation
	/// until the circuit scene loads.
	/// </summary>
	private bool iniciar_carrera;
	/// <summary>
	/// Escape closes these panels in the order seleccionar_escenario, improve_ship, mostrar_logros,
	/// and raises the quit question only when all three are false.
	/// </summary>
	private bool seleccionar_escenario;
	private bool mostrar_logros;
	private bool improve_ship;
	/// <summary>
	/// While true, OnGUI shows only the quit question and returns early, hiding every panel.
	/// </summary>
	private bool salir;

	public GameObject puertaIzquierda;
	public GameObject puertaDerecha;

	/// <summary>
	/// Indexed i-1 for circuit i by both circuit grids, so it needs at least eight entries.
	/// </summary>
	public Texture[] texturasEscenarios;
	public Texture texturaVictorias;
	public Texture texturaMerits;
	/// <summary>
	/// 0 to 3, choosing Turbo, Power, Gyroscopes or Booster in the upgrade panel's switch.
	/// </summary>
	private int botonComponentSeleccionado;
	/// <summary>
	/// Start overwrites this initializer with 3 seconds, the full length of the launch sequence.
	/// </summary>
	private float tiempoAnimacionCarrera = 2f;
	/// <summary>
	/// 1 to 8 for a circuit, 9 for the victories list and 10 for the merits list, matching the
	/// three branches in mostrarLogros.
	/// </summary>
	private int escenarioSeleccionadoLogros;
	/// <summary>
	/// Index of the highlighted button in the current achievement list; botonLogro compares its
	/// numeroBoton against it.
	/// </summary>
	private int logroSeleccionadoLogros;
	private string descripcionLogro;
	private string textoTituloLogros;

	public AudioSource audioNave;

	// TRUCO
	private int pasoTruco;
	/// <summary>
	/// tiempoTruco counts seconds since step 0 advanced. pasoTruco runs 0 to 5 through clicks on
	/// Improve ship, Achievements, circuit 4 in the achievements grid, Start Race and circuit 5 in
	/// the circuit grid, in that order.
	/// </summary>
	private float tiempoTruco;

	// Use this for initialization
	void Start () {
		// Returns screen dimming to the device's own setting while in the hangar.
		Screen.sleepTimeout = SleepTimeout.SystemSetting; 

		naveActual = null;

		iniciar_carrera = false;
		seleccionar_escenario = false;
		mostrar_logros = false;
		improve_ship = false;
		salir=false;

		// With 3 seconds the ship turns for about one second, stands still, then accelerates
		// during the last second.
		tiempoAnimacionCarrera = 3f;
		jugador = Jugador.Instance;
		escenario = Escenario.Instance;

		// Circuit 1 and the saved player are loaded before mostrarNave, which reads the player's
		// current ship.
		escenario.cargarEscenario(1);
		jugador.cargarJugador();
		mostrarNave(jugador.getNave().getModelo());

		botonComponentSeleccionado = 0;

		// The achievements view starts on circuit 1 with its "Podium" entry selected.
		escenarioSeleccionadoLogros = 1;
		logroSeleccionadoLogros = 0;
		descripcionLogro = jugador.getDescripcionLogro(1, "Podium");
		textoTituloLogros = string.Empty;
		mostrarAviso = false;
		textoAviso = string.Empty;

		// TRUCO
		pasoTruco = 0;
		tiempoTruco = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// TRUCO
		tiempoTruco += Time.deltaTime;
		// All TRUCO steps must come within 5 seconds of the first. After that, partial progress
		// falls back to 0, while a completed step 5 is kept until the prompt is answered.
		if(tiempoTruco > 5f && pasoTruco != 5) {
			pasoTruco = 0;
		}

		if(iniciar_carrera == true) {
			// Phase one turns the ship about world Y at 90 degrees per second until its yaw
			// reaches 90. Meanwhile the two doors slide apart at 10 units per second.
			if(naveActual.transform.eulerAngles.y<90) {
				naveActual.transform.Rotate(new Vector3(0,90,0)*Time.deltaTime, Space.World);
				puertaIzquierda.transform.Translate(10*-Vector3.right*Time.deltaTime, Space.World);
				puertaDerecha.transform.Translate(10*Vector3.right*Time.deltaTime, Space.World);
			} else if(tiempoAnimacionCarrera<=1) {
				naveActual.transform.Translate(new Vector3(0,0,200)*Time.deltaTime, Space.World);
				audioNave.pitch = 0.2f + (1-tiempoAnimacionCarrera) * 10;
				audioNave.volume = 0.2f + (1-tiempoAnimacionCarrera) * 2;
			}
			// Counts down in both phases, so the scene loads 3 seconds after GO! whether or not
			// the turn has finished.
			tiempoAnimacionCarrera-=Time.deltaTime;

			if (tiempoAnimacionCarrera <= 0) {
				// Loads the scene named by the circuit currently held in Escenario.
				Application.LoadLevel(escenario.getNombreScene());
			}
		} else {
			// Each press closes one open panel; with none open it raises the quit question and
			// sizes the prompt's buttons.
			if(Input.GetKeyDown(KeyCode.Escape)) {
				if(seleccionar_escenario == true) {
					seleccionar_escenario = false;
				} else if(improve_ship == true) {
					improve_ship = false;
				} else if(mostrar_logros == true) {
					mostrar_logros = false;
				} else {
					salir = true;
					textoAviso = "TextoPreguntaQuit";
					anchoBotonAviso = Screen.width/5f - 20f;
					altoBotonAviso = Screen.height/15;
				}
			}

			// TRUCO
			if(pasoTruco == 5) {
				// While the sequence is complete, the prompt text and button size are refreshed
				// every frame for the question OnGUI asks.
				textoAviso = "Truco?";
				anchoBotonAviso = Screen.width/5f - 20f;
				altoBotonAviso = Screen.height/15;
			}
		}
	}
	
	/// <summary>
	/// Runs for every GUI event, so layout is recomputed from the screen size each time and the
	/// call order here is the draw order, with later items on top.
	/// </summary>
	void OnGUI() {
		GUI.skin = skinInterfaz;
		GUI.depth = 1;

		setGUIFontSize();

		// No GUI at all during the launch animation, which also blocks further clicks.
		if(iniciar_carrera == true) {
			return;
		}

		if(mostrarAviso == true) {
			aviso();
		}

		if(salir == true) {
			// A result of 1 goes back to MainMenu and 2 dismisses the question; any other value
			// leaves it up. The return below keeps the rest of the GUI from drawing under it.
			int p = pregunta();
			
			if(p == 1) {
				Application.LoadLevel("MainMenu");
			} else if(p == 2) {
				salir = false;
			}
			return;
		}

		// TRUCO
		if(pasoTruco == 5) {
			// Closes every panel so the question shows over the plain hangar view; either answer
			// resets the sequence to 0.
			seleccionar_escenario = false;
			improve_ship = false;
			mostrar_logros = false;
			int p = pregunta();
			if(p == 1) {
				// Grants 10000000 credits and the maximum rank.
				jugador.setCreditos(10000000);
				jugador.setLevel(Jugador.max_level);
				pasoTruco = 0;
			} else if(p == 2) {
				pasoTruco = 0;
			}
		}
		
		if(jugador != null) {
			if(seleccionar_escenario == true) {
				box(new Rect(0,0,Screen.width,Screen.height), "Select circuit");

				// Offset below the box title, scaled by screen height against 320 pixels; the
				// circuit grid fills the upper half of the screen below it.
				float h = fontSizes[fuenteSeleccionada]+8*(Screen.height/320f);
				GUI.BeginGroup(new Rect(20f, h, Screen.width-40f, Screen.height/2f));
				float anchoCanvas = Screen.width-40f;
				float altoCanvas = Screen.height/2f;
				GUI.Box(new Rect(0,0,anchoCanvas,altoCanvas), string.Empty);

				int númeroDeEscenarios = 8;
				int numeroColumnas = 2;
				// With 8 tracks in 2 columns this gives 4 rows.
				int numeroFilas = númeroDeEscenarios/numeroColumnas;
				float ah = 10f;
				float av = 10f;
				// Leaves a 10-pixel gap above each of the four rows, and tiles are twice as wide
				// as tall. At 800x480 the canvas is 240 high, so each tile is 240/4 - 10 - 2.5 =
				// 47.5 by 95.
				float altoEscenario = (altoCanvas / numeroFilas) - ah - ah / numeroFilas;
				float anchoEscenario = altoEscenario * 2f;
				for(int i = 1;  i <= númeroDeEscenarios; i++ ) {
					// Tiles fill row by row. For circuit 3, column is ((3-1) % 2) + 1 = 1 and row
					// is 1 + 2/2 = 2, giving x = 10 and y = 57.5 + 10 = 67.5 with the sizes above.
					int columnaActual = ((i-1) % numeroColumnas) + 1;
					int filaActual = 1 + (i-1)/numeroColumnas;
				   	if(boton(new Rect((columnaActual-1) * (anchoEscenario+av) + av, (filaActual-1) * (altoEscenario+ah) + ah,anchoEscenario,altoEscenario), texturasEscenarios[i-1], skinInterfaz.GetStyle("BotonEscenario"))) {
						// Changes the shared Escenario, so the info column, the description below
						// and the race GO! starts all follow the last tile clicked. The click also
						// closes any open notice.
						escenario.cargarEscenario(i);
						mostrarAviso = false;

						// TRUCO
						if(i==5 && pasoTruco == 4) {
							// Step 4 to 5 of TRUCO: circuit 5 in this grid.
							pasoTruco++;
						}
					}
				}

				// The info column starts right of both tile columns. At 800 wide it begins at x =
				// 30 + 190 = 220 and is 760 - 230 = 530 wide, and two thirds of that minus 30,
				// about 323, hold the circuit stats.
				float anchoInfo = 3f * av + 2f * anchoEscenario;
				float altoInfo = ah;
				float anchoTextoInfo = anchoCanvas - (4f * av + 2f * anchoEscenario);
				float anchoTexto = (2f * anchoTextoInfo) / 3f - 30f;
				float altoTexto = altoCanvas - 2f * ah;
				GUI.Box(new Rect(anchoInfo,altoInfo,anchoTextoInfo,altoTexto), string.Empty);
				float altoLetra = fontSizes[fuenteSeleccionada]+8 * (Screen.height/320f);
				GUI.Label(new Rect(15f + anchoInfo, altoInfo+10, anchoTexto, altoLetra), LanguageManager.Instance.ReadKey("Name") + ": " + escenario.getNombreEscenario()+string.Empty);
				GUI.Label(new Rect(15f + anchoInfo, altoInfo+10 + altoLetra, anchoTexto, altoLetra), LanguageManager.Instance.ReadKey("Rank") + ": " + escenario.getTextoNivel()+string.Empty);
				GUI.Label(new Rect(15f + anchoInfo, altoInfo+10 + 2 * altoLetra, anchoTexto, altoLetra), LanguageManager.Instance.ReadKey("Best lap time") + ": " + escenario.getStringMejorVuelta()+string.Empty);
				GUI.Label(new Rect(15f + anchoInfo, altoInfo+10 + 3 * altoLetra, anchoTexto, altoLetra), LanguageManager.Instance.ReadKey("Best race time") + ": " + escenario.getStringMejorCarrera()+string.Empty);
				// Screens 480 pixels wide or less use the shorter label.
				if(Screen.width<=480) {
					GUI.Label(new Rect(15f + anchoInfo, altoInfo+10 + 4 * altoLetra, anchoTexto, altoLetra), LanguageManager.Instance.ReadKey("Air density") + ": " + escenario.getTextoDensidadAtmosfera()+string.Empty);
				} else {
					GUI.Label(new Rect(15f + anchoInfo, altoInfo+10 + 4 * altoLetra, anchoTexto, altoLetra), LanguageManager.Instance.ReadKey("Atmospheric density") + ": " + escenario.getTextoDensidadAtmosfera()+string.Empty);
				}
		        // Shows the first-place reward for the player's current level.
		        GUI.Label(new Rect(15f + anchoInfo, altoInfo+10 + 5 * altoLetra, anchoTexto, altoLetra), LanguageManager.Instance.ReadKey("1st place reward") + ": " + escenario.getPremio(jugador.getLevel(),1) + " cr.");
		        
		        box(new Rect(25f + anchoInfo + anchoTexto, altoInfo+10,anchoTextoInfo-(30f+anchoTexto),altoCanvas - 2f * (altoInfo+10)), "Allowed Ships");
				altoLetra = fontSizes[fuenteSeleccionada]+8 * (Screen.height/480f);
				// Lists each model id from 1 to the circuit's getMaxModelo, the same bound
				// comprobarCarrera enforces; a ModeloNave is loaded per id on every GUI pass.
				for(int i=1; i<=escenario.getMaxModelo(); i++) {
					ModeloNave nave = new ModeloNave();
					nave.cargarModelo(i);
					// At low resolution, rows use a fixed 12-pixel step and the compact style.
					if(Screen.width <= 480) {
						GUI.Label(new Rect(35f + anchoInfo + anchoTexto, altoInfo+10 + i*12+10, anchoTexto, 14), nave.getNombreModelo(), skinInterfaz.GetStyle 	("TextoLowRes"));
					} else {
						GUI.Label(new Rect(35f + anchoInfo + anchoTexto, altoInfo+10 + i*altoLetra, anchoTexto, altoLetra), nave.getNombreModelo());
					}
				}
				
				GUI.EndGroup();

				// mostrar el escenario seleccionado
				mostrarEscenario();
			} else {
				// Three panels share the bottom third of the screen: the player panel on the left
				// at 1/5 of the width, the ship in the middle at 3/5, and actions on the right at
				// 1/5.
				float alturaVentanas = Screen.height/3f;
				float anchoBotones = Screen.width / 5f - 12f;
				float altoBotones = Screen.height/15;

				GUI.BeginGroup(new Rect(0, Screen.height - alturaVentanas, Screen.width/5, alturaVentanas));
				box(new Rect(0,0,Screen.width/5,alturaVentanas), "Player");

				float h = fontSizes[fuenteSeleccionada]+6*(Screen.height/320f);

				float hLogros = fontSizes[fuenteSeleccionada]+8*(Screen.height/320f);
				// Wider screens get the full "Credits" label. These two buttons only display
				// values; their clicks are ignored.
				if(Screen.width > 480) {
					boton(new Rect(6, hLogros, Screen.width/5-margen_panel, altoBotones), LanguageManager.Instance.ReadKey("Credits") + ": " + jugador.getCreditos(), skinInterfaz.GetStyle("BotonIcono"));
				} else {
					boton(new Rect(6, hLogros, Screen.width/5-margen_panel, altoBotones), "Cr: " + jugador.getCreditos(), skinInterfaz.GetStyle("BotonIcono"));
				}
				boton(new Rect(6, altoBotones + hLogros, Screen.width/5-margen_panel, altoBotones), LanguageManager.Instance.ReadKey("Rank") + ": " + jugador.nombreLevel(),skinInterfaz.GetStyle("BotonIcono"));

				// barra de popularidad
				float ah = hLogros/2;
				// getApoyo is divided by 100, so a value of 75 fills three quarters of the bar;
				// the label is then drawn over the bar.
				DrawProgress(new Rect(6, 2 * altoBotones + hLogros + ah / 2, Screen.width/5 - 12, fontSizes[fuenteSeleccionada] + 8), jugador.getApoyo() / 100.0f);
				label(new Rect(6, 2 * altoBotones + hLogros + ah / 2, Screen.width/5 - 12, fontSizes[fuenteSeleccionada] + 8), "Popularity", skinInterfaz.GetStyle("LabelPopularity"));

				// Opening or closing achievements reloads circuit 1 into the shared Escenario and
				// resets the list to "Podium", so the circuit chosen for racing changes too.
				if(boton(new Rect(6, 2 * altoBotones + h + hLogros + ah, anchoBotones, altoBotones), "Achievements")) {
					escenario.cargarEscenario(1);
					escenarioSeleccionadoLogros = escenario.getIdEscenario();
					logroSeleccionadoLogros = 0;
					descripcionLogro = jugador.getDescripcionLogro(1, "Podium");
					textoTituloLogros = escenario.getNombreEscenario();
					mostrar_logros = !mostrar_logros;

					// TRUCO
					if(pasoTruco == 1) {
						// Step 1 to 2 of TRUCO.
						pasoTruco++;
					}
				}
				GUI.EndGroup();

				// Nave seleccionada, cuadro informativo
				informacionNave(alturaVentanas, anchoBotones, altoBotones);

				// cuadro de logros
				mostrarLogros(alturaVentanas, anchoBotones, altoBotones);

				// Right-hand action panel, placed at 4/5 of the screen width.
				GUI.BeginGroup(new Rect(4 * Screen.width/5, Screen.height-alturaVentanas, Screen.width/5, alturaVentanas));
				GUI.Box(new Rect(0,0,Screen.width/5,alturaVentanas),string.Empty);
				label(new Rect(0,0,Screen.width/5,alturaVentanas), string.Empty);
				if(boton(new Rect(6,10,anchoBotones,altoBotones), "Start Race")) {
					// Opens the circuit screen; the race itself starts from its GO! button.
					seleccionar_escenario = true;

					// TRUCO
					if(pasoTruco == 3) {
						// Step 3 to 4 of TRUCO.
						pasoTruco++;
					}
				}

				if(boton(new Rect(6,10+altoBotones+10,anchoBotones,altoBotones), "Buy ships")) {
					// Leaves the hangar for the ShipShop scene.
					Application.LoadLevel("ShipShop");
				}
				if(boton(new Rect(6,10+2*altoBotones+20,anchoBotones,altoBotones), "Improve ship")) {
					improve_ship = !improve_ship;

					// TRUCO
					if(pasoTruco == 0) {
						// Step 0 to 1 of TRUCO also restarts the 5-second window that Update
						// checks.
						pasoTruco++;
						tiempoTruco = 0;
					}
				}
				GUI.EndGroup();
			}


			// Drawn once more after every panel so the notice lies above them in draw order.
			if(mostrarAviso == true) {
				aviso();
			}
		}
	}

	/// <summary>
	/// Moves the player's selection to the next ship and shows it; a null result leaves the current
	/// model on screen.
	/// </summary>
	private void naveSiguiente() {
		Nave nave = jugador.naveSiguiente();
		if(!ReferenceEquals(nave,null)) {
			mostrarNave(nave.getModelo());
		}
	}
	
	/// <summary>
	/// Same as naveSiguiente, for the previous ship.
	/// </summary>
	private void naveAnterior() {
		Nave nave = jugador.naveAnterior();
		if(!ReferenceEquals(nave,null)) {
			mostrarNave(nave.getModelo());
		}
	}

	/// <summary>
	/// Looks up each ship model by name in the scene and instantiates it from Resources only the
	/// first time, naming it after the model so later lookups find it. Switching hides the old
	/// ship's Renderer rather than destroying it, so every model viewed stays in the scene, hidden.
	/// </summary>
	private void mostrarNave(ModeloNave nave) {
		if(!ReferenceEquals(nave,null)) {
			// asignar nave actual
			GameObject n = GameObject.Find(nave.getNombreModelo());
			if(n == null) {
				n = Instantiate(Resources.Load(nave.getNombrePrefab(), typeof(GameObject))) as GameObject;
				n.name = nave.getNombreModelo();
				// New models are placed at (0, 8, 0), where the launch animation turns and flies
				// them.
				n.transform.position = new Vector3(0,8,0);
			}
			if(!ReferenceEquals(naveActual,null)) {
				naveActual.GetComponent<Renderer>().enabled = false;
			}
			naveActual = n;
			naveActual.GetComponent<Renderer>().enabled = true;
		}
	}
	
	/// <summary>
	/// Lower half of the circuit screen: the circuit description and the GO! button.
	/// </summary>
	private void mostrarEscenario() {
		float hLogros = fontSizes[fuenteSeleccionada]+8*(Screen.height/320f);
		GUI.BeginGroup(new Rect(20f, (Screen.height)/2f + hLogros + 10, Screen.width-40f, Screen.height/2f - (hLogros + 15)));
		float anchoCanvas = Screen.width - 40f;
		float altoCanvas = Screen.height/2f - (hLogros + 15);
		box(new Rect(0,0,anchoCanvas,altoCanvas),"Description");
		float anchoBotones = Screen.width / 5f - 20f;
		float altoBotones = Screen.height/15;

		// Wider screens give the description half the box. Narrow screens let it run down to the
		// button and use the compact style.
		if(Screen.width > 480) {
			GUI.Label(new Rect(10,hLogros,anchoCanvas-20,altoCanvas/2), escenario.getTextoDescripcion());
		} else {
			GUI.Label(new Rect(10,hLogros,anchoCanvas-20,altoCanvas-altoBotones-40), escenario.getTextoDescripcion(), skinInterfaz.GetStyle("TextoLowRes"));
		}
		
		if(boton(new Rect((anchoCanvas-anchoBotones)/2,altoCanvas-altoBotones-10,anchoBotones,altoBotones), "GO!")) { // iniciar la carrera
			// comprobarCarrera shows its own notice when it refuses; only on success does Update
			// take over with the launch animation.
			if(comprobarCarrera() == true) {
				iniciar_carrera = true;
				// Starts the engine at 0.2 pitch and volume, the same values Update's ramp gives
				// with one second left, so the sound does not jump.
				audioNave.pitch = 0.2f;
				audioNave.volume = 0.2f;
				audioNave.Play();
			}
		}
		
		GUI.EndGroup();
	}

	/// <summary>
	/// Draws the middle panel with the selected ship's name and four stat bars between &lt; and
	/// &gt; buttons. When improve_ship is set, it also draws the upgrade screen above the panels.
	/// </summary>
	private void informacionNave(float alturaVentanas, float anchoBotones, float altoBotones) {
		GUI.BeginGroup(new Rect(Screen.width/5, Screen.height-alturaVentanas, 3*Screen.width/5, alturaVentanas));
		string modelo = string.Empty;
		float velocidad = 0.0f;
		float aceleracion = 0.0f;
		float giro = 0.0f;
		float aerodinamica = 0.0f;

		// Without a ship the box has no title and every bar is empty.
		if(!ReferenceEquals(jugador.getNave(), null)) {
			modelo = jugador.getNave().getModelo().getNombreModelo();
			velocidad = jugador.getNave().getMaxVelocidadKmH();
			aceleracion = jugador.getNave().getAceleracionKm();
			giro = jugador.getNave().getVelocidadGiro();
			aerodinamica = jugador.getNave().getAerodinamica();
		}

		GUI.Box(new Rect(0,0, 3*Screen.width/5, alturaVentanas), modelo);

		float h = fontSizes[fuenteSeleccionada]+6*(Screen.height/320f);

		// Four bars of height h with three 5-pixel gaps. With h = 20 the block is 95 high and the
		// bars start at y 0, 25, 50 and 75, centred vertically in the panel.
		float alturaTotalVentana = 15 + 4 * h; // 15 = 5 *  3 huecos entre barras
		float wNaveBox = Screen.width/20f;
		float anchoNaveBox = 3*Screen.width/5 - (40 + 2*wNaveBox);
		GUI.BeginGroup(new Rect(10, (alturaVentanas-alturaTotalVentana)/2 + 10, 20f + 2*wNaveBox + anchoNaveBox, alturaTotalVentana));
		if(boton(new Rect(0,0,wNaveBox,alturaTotalVentana), "<", skinInterfaz.GetStyle("BotonSeleccionNave"))) {
			this.naveAnterior();
		}
		if(boton(new Rect(20f + wNaveBox + anchoNaveBox, 0, wNaveBox, alturaTotalVentana), ">", skinInterfaz.GetStyle("BotonSeleccionNave"))) {
			this.naveSiguiente();
		}

		// Each stat is divided by its model-wide maximum to fill its bar. Aerodynamics is drawn as
		// 1 - value, so a lower getAerodinamica gives a fuller bar.
		DrawProgress(new Rect(10 + wNaveBox, 0, anchoNaveBox, h), velocidad / ModeloNave.velocidad_tope);
		DrawProgress(new Rect(10 + wNaveBox, h + 5, anchoNaveBox, h), aceleracion / ModeloNave.aceleracion_tope);
		DrawProgress(new Rect(10 + wNaveBox, 2*(h + 5), anchoNaveBox, h), giro / ModeloNave.velocidad_giro_tope);
		DrawProgress(new Rect(10 + wNaveBox, 3*(h + 5), anchoNaveBox, h), 1.0f - aerodinamica);
		label(new Rect(10 + wNaveBox, 0, anchoNaveBox, h), "Speed", skinInterfaz.GetStyle("LabelPopularity"));
		label(new Rect(10 + wNaveBox, h + 5, anchoNaveBox, h), "Acceleration", skinInterfaz.GetStyle("LabelPopularity"));
		label(new Rect(10 + wNaveBox, 2*(h + 5), anchoNaveBox, h), "Steering", skinInterfaz.GetStyle("LabelPopularity"));
		label(new Rect(10 + wNaveBox, 3*(h + 5), anchoNaveBox, h), "Aerodynamics", skinInterfaz.GetStyle("LabelPopularity"));
		GUI.EndGroup();
		GUI.EndGroup();

		if(improve_ship == true) {
			float hLogros = fontSizes[fuenteSeleccionada]+8*(Screen.height/320f);
			GUI.BeginGroup(new Rect(0,0,Screen.width, Screen.height-alturaVentanas));
			box(new Rect(0,0,Screen.width, Screen.height-alturaVentanas), "Buy Components");

			// detectar boton apretado de componente y cambiar la box info
			Nave nave = jugador.getNave();
			// reparto equitativo de los espacios, ancho de la pantalla - todos los botones y los márgenes entre ellos
			float anchoEspacio = (Screen.width - (30 + 4 * anchoBotones))/3f;

			if(boton(new Rect(15f,hLogros,anchoBotones,altoBotones), "Turbo")) {
				botonComponentSeleccionado = 0;
			}
			if(boton(new Rect(15f + anchoEspacio + anchoBotones,hLogros,anchoBotones,altoBotones), "Power")) {
				botonComponentSeleccionado = 1;
			}
			if(boton(new Rect(15f + 2 * (anchoEspacio + anchoBotones),hLogros,anchoBotones,altoBotones), "Gyroscopes")) {
				botonComponentSeleccionado = 2;
			}
			if(boton(new Rect(15f + 3 * (anchoEspacio + anchoBotones),hLogros,anchoBotones,altoBotones), "Booster")) {
				botonComponentSeleccionado = 3;
			}
			GUI.EndGroup();

			//info del botón
			float anchoBoxInformacion = Screen.width - 20;
			float altoBoxInformacion = Screen.height - alturaVentanas - (hLogros+altoBotones+20f);
			GUI.BeginGroup(new Rect(10,hLogros+altoBotones+10,anchoBoxInformacion, altoBoxInformacion));
			string tituloMejora = string.Empty;
			string descripcionMejora = string.Empty;
			// The switch overwrites this. A cost of 0 or less from a getCost call means the
			// component is at its top level, and then no buy button appears.
			int precioMejora = -1;
			switch(botonComponentSeleccionado) {
			case 0:
				tituloMejora = "Turbo";
				descripcionMejora = LanguageManager.Instance.readText("TextoComponentsTurbo");
				descripcionMejora += "\n" + LanguageManager.Instance.ReadKey("Current level") + ": " + nave.getNivelTurbo();
				precioMejora = nave.getCostTurbo();
				if(precioMejora > 0) {
					descripcionMejora += "\n" + LanguageManager.Instance.ReadKey("Cost") + ": " + precioMejora + " credits";
					if(boton(new Rect(anchoBoxInformacion-10-anchoBotones, altoBoxInformacion-altoBotones-10, anchoBotones, altoBotones), "Next Level")) {
						// comprobar si tienes estos créditos o no
						if(jugador.getCreditos() >= precioMejora) {
							// Raises the level, deducts the price and saves the player, in that
							// order. With too few credits nothing changes, and the notice opens
							// with this panel's button size.
							nave.setNivelTurbo(nave.getNivelTurbo()+1);
							jugador.sumarCreditos(-precioMejora);
							jugador.guardarJugador();
						} else {
							textoAviso = "You don't have enough credits";
							altoBotonAviso = altoBotones;
							anchoBotonAviso = anchoBotones;
							mostrarAviso = true;
						}
					}
				} else {
					descripcionMejora += "\n" + LanguageManager.Instance.ReadKey("No more upgrades available for this component") + ".";
				}
				break;
			// Power, Gyroscopes and Booster repeat the Turbo steps with their own level, cost and
			// text keys.
			case 1:
				tituloMejora = "Power Cells";
				descripcionMejora = LanguageManager.Instance.readText("TextoComponentsEnergy");
				descripcionMejora += "\n" + LanguageManager.Instance.ReadKey("Current level") + ": " + nave.getNivelAceleracion();
				precioMejora = nave.getCostAceleracion();
				if(precioMejora > 0) {
					descripcionMejora += "\n" + LanguageManager.Instance.ReadKey("Cost") + ": " + precioMejora + " credits";
					if(boton(new Rect(anchoBoxInformacion-10-anchoBotones, altoBoxInformacion-altoBotones-10, anchoBotones, altoBotones), "Next Level")) {

						// comprobar si tienes estos créditos o no
						if(jugador.getCreditos() >= precioMejora) {
							nave.setNivelAceleracion(nave.getNivelAceleracion()+1);
							jugador.sumarCreditos(-precioMejora);
							jugador.guardarJugador();
						} else {
							textoAviso = "You don't have enough credits";
							altoBotonAviso = altoBotones;
							anchoBotonAviso = anchoBotones;
							mostrarAviso = true;
						}
					}
				} else {
					descripcionMejora += "\n" + LanguageManager.Instance.ReadKey("No more upgrades available for this component") + ".";
				}
				break;
			case 2:
				tituloMejora = "Gyroscopic engines";
				descripcionMejora = LanguageManager.Instance.readText("TextoComponentsGyro");
				descripcionMejora += "\n" + LanguageManager.Instance.ReadKey("Current level") + ": " + nave.getNivelGiro();
				precioMejora = nave.getCostGiro();
				if(precioMejora > 0) {
					descripcionMejora += "\n" + LanguageManager.Instance.ReadKey("Cost") + ": " + precioMejora + " credits";
					if(boton(new Rect(anchoBoxInformacion-10-anchoBotones, altoBoxInformacion-altoBotones-10, anchoBotones, altoBotones), "Next Level")) {

						// comprobar si tienes estos créditos o no
						if(jugador.getCreditos() >= precioMejora) {
							nave.setNivelGiro(nave.getNivelGiro()+1);
							jugador.sumarCreditos(-precioMejora);
							jugador.guardarJugador();
						} else {
							textoAviso = "You don't have enough credits";
							altoBotonAviso = altoBotones;
							anchoBotonAviso = anchoBotones;
							mostrarAviso = true;
						}
					}
				} else {
					descripcionMejora += "\n" + LanguageManager.Instance.ReadKey("No more upgrades available for this component") + ".";
				}
				break;
			case 3:
				tituloMejora = "Booster";
				descripcionMejora = LanguageManager.Instance.readText("TextoComponentsBooster");
				descripcionMejora += "\n" + LanguageManager.Instance.ReadKey("Current level") + ": " + nave.getNivelBooster();
				precioMejora = nave.getCostBooster();
				if(precioMejora > 0) {
					descripcionMejora += "\n" + LanguageManager.Instance.ReadKey("Cost") + ": " + precioMejora + " credits";
					if(boton(new Rect(anchoBoxInformacion-10-anchoBotones, altoBoxInformacion-altoBotones-10, anchoBotones, altoBotones), "Next Level")) {

						// comprobar si tienes estos créditos o no
						if(jugador.getCreditos() >= precioMejora) {
							nave.setNivelBooster(nave.getNivelBooster()+1);
							jugador.sumarCreditos(-precioMejora);
							jugador.guardarJugador();
						} else {
							textoAviso = "You don't have enough credits";
							altoBotonAviso = altoBotones;
							anchoBotonAviso = anchoBotones;
							mostrarAviso = true;
						}
					}
				} else {
					descripcionMejora += "\n" + LanguageManager.Instance.ReadKey("No more upgrades available for this component") + ".";
				}
				break;
			default: break;
			}
			// The title box is drawn after the switch, so it covers the purchase button drawn
			// inside the switch.
			box(new Rect(0,0,anchoBoxInformacion,altoBoxInformacion), tituloMejora);
			label(new Rect(10,hLogros,anchoBoxInformacion-20, altoBoxInformacion-20), descripcionMejora);
			// Draws the button again on top of the box and label. Its return value is ignored, so
			// buying happens only through the switch above.
			if(precioMejora > 0) {
				boton(new Rect(anchoBoxInformacion-10-anchoBotones, altoBoxInformacion-altoBotones-10, anchoBotones, altoBotones), "Next Level");
			}
			GUI.EndGroup();
		}
	}

	/// <summary>
	/// Draws the achievement browser above the bottom panels. On the left is a grid of the eight
	/// circuits plus Victories and Pilot Merits tiles, in the middle the chosen category's
	/// achievement buttons, and on the right the selected achievement's description.
	/// </summary>
	private void mostrarLogros(float alturaVentanas, float anchoBotones, float altoBotones) {
		if(mostrar_logros == true) {
			GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height-alturaVentanas));
			box(new Rect(0,0,Screen.width, Screen.height-alturaVentanas), "Achievements");
			GUI.EndGroup();

			float hLogros = fontSizes[fuenteSeleccionada]+8*(Screen.height/320f);
			float anchoCanvas = Screen.width-20;
			float altoCanvas = Screen.height - alturaVentanas - (hLogros + 10);
			GUI.BeginGroup(new Rect(10, hLogros, anchoCanvas, altoCanvas));
			GUI.Box(new Rect(0,0,anchoCanvas,altoCanvas), string.Empty);

			int númeroDeEscenarios = 8;
			int numeroColumnas = 2;
			int numeroFilas = númeroDeEscenarios/numeroColumnas;
			float ah = 10f;
			float av = 10f;
			// Divides by five rows instead of four, leaving the bottom row for the Victories and
			// Merits tiles. With a 300-pixel canvas, tiles are 300/5 - 10 - 2.5 = 47.5 high.
			float altoEscenario = ((altoCanvas) / (numeroFilas+1)) - ah - ah / numeroFilas;
			float anchoEscenario = altoEscenario*2;
			for(int i = 1;  i <= númeroDeEscenarios; i++ ) {
				int columnaActual = ((i-1) % numeroColumnas) + 1;
				int filaActual = 1 + (i-1)/numeroColumnas;
				if(boton(new Rect((columnaActual-1) * (anchoEscenario+av) + av, (filaActual-1) * (altoEscenario+ah) + ah,anchoEscenario,altoEscenario), texturasEscenarios[i-1], skinInterfaz.GetStyle("BotonEscenario"))) {
					// Also changes the shared Escenario that the race uses.
					escenario.cargarEscenario(i);
					mostrarAviso = false;
					escenarioSeleccionadoLogros = escenario.getIdEscenario();
					textoTituloLogros = escenario.getNombreEscenario();
					logroSeleccionadoLogros = 0;
					descripcionLogro = jugador.getDescripcionLogro(1, "Podium");

					// TRUCO
					if(i==4 && pasoTruco == 2) {
						// Step 2 to 3 of TRUCO: circuit 4 in this grid.
						pasoTruco++;
					}
				}
			}
			if(boton(new Rect(av,numeroFilas*(altoEscenario+ah) + ah,anchoEscenario,altoEscenario), texturaVictorias, skinInterfaz.GetStyle("BotonEscenario"))) {
				// Ids past the last circuit, 9 and 10, mark the victories and merits categories,
				// whose achievements are looked up with id 0.
				escenarioSeleccionadoLogros = númeroDeEscenarios + 1;
				descripcionLogro = jugador.getDescripcionLogro(0, "Winner");
				textoTituloLogros = LanguageManager.Instance.ReadKey("Victories");
				logroSeleccionadoLogros=0;
			}
			if(boton(new Rect(2*av+anchoEscenario,numeroFilas*(altoEscenario+ah) + ah,anchoEscenario,altoEscenario), texturaMerits, skinInterfaz.GetStyle("BotonEscenario"))) {
				escenarioSeleccionadoLogros = númeroDeEscenarios + 2;
				descripcionLogro = jugador.getDescripcionLogro(0, "Trophy Collector");
				textoTituloLogros = LanguageManager.Instance.ReadKey("Pilot Merits");
				logroSeleccionadoLogros=0;
			}

			// The category box starts 20 pixels right of both tile columns, and the buttons inside
			// are indented a further 10.
			float anchoInfo = 2 * (anchoEscenario + av) + 20;
			float altInfo = ah;
			float anchoTextoInfo = anchoCanvas - anchoInfo - 10;
			float altoTexto = altoCanvas - 20;
			// Achievement buttons take half the width left beside the tiles; the description box
			// fills the rest.
			float anchoBotonLogro = (anchoCanvas - (anchoInfo + 10)) / 2;
			GUI.Box(new Rect(anchoInfo,altInfo,anchoTextoInfo,altoTexto), textoTituloLogros);
			anchoInfo += 10;
			float altoLetra = hLogros;
			float altoBotonLogro = hLogros;
			float finalInfo = hLogros + ah;
			// These calls draw the buttons and, through botonLogro, update the selection on click;
			// their results are not needed here.
			if(escenarioSeleccionadoLogros <= númeroDeEscenarios) { // Se selecciona un escenario normal
				if(botonLogro(new Rect(anchoInfo, finalInfo, anchoBotonLogro,altoLetra), "Podium", escenarioSeleccionadoLogros, 0)) {}
				if(botonLogro(new Rect(anchoInfo, finalInfo + altoBotonLogro, anchoBotonLogro, altoLetra), "Victory", escenarioSeleccionadoLogros, 1)) {}
				if(botonLogro(new Rect(anchoInfo, finalInfo + 2 * altoBotonLogro, anchoBotonLogro, altoLetra), "Lap Record", escenarioSeleccionadoLogros,2)) {}
				if(botonLogro(new Rect(anchoInfo, finalInfo + 3 * altoBotonLogro, anchoBotonLogro, altoLetra), "Race Record", escenarioSeleccionadoLogros,3)) {}
				if(botonLogro(new Rect(anchoInfo, finalInfo + 4 * altoBotonLogro, anchoBotonLogro, altoLetra), "Perfect Lap", escenarioSeleccionadoLogros, 4)) {}
				if(botonLogro(new Rect(anchoInfo, finalInfo + 5 * altoBotonLogro, anchoBotonLogro, altoLetra), "Perfect Race", escenarioSeleccionadoLogros,5)) {}
			} else if(escenarioSeleccionadoLogros == númeroDeEscenarios + 1) { // Se selecciona el logro de victorias
				if(botonLogro(new Rect(anchoInfo, finalInfo, anchoBotonLogro, altoLetra), "Winner", 0, 0)) {}
				if(botonLogro(new Rect(anchoInfo, finalInfo + altoBotonLogro, anchoBotonLogro, altoLetra), "Champion", 0, 1)) {}
				if(botonLogro(new Rect(anchoInfo, finalInfo + 2 * altoBotonLogro, anchoBotonLogro, altoLetra), "Idol", 0, 2)) {}
				if(botonLogro(new Rect(anchoInfo, finalInfo + 3 * altoBotonLogro, anchoBotonLogro, altoLetra), "Legend", 0, 3)) {}
				if(botonLogro(new Rect(anchoInfo, finalInfo + 4 * altoBotonLogro, anchoBotonLogro, altoLetra), "Racing God", 0, 4)) {}
			} else if(escenarioSeleccionadoLogros == númeroDeEscenarios + 2) { // Se selecciona el apartado de méritos
				if(botonLogro(new Rect(anchoInfo, finalInfo, anchoBotonLogro, altoLetra), "Trophy Collector", 0, 0)) {}
				if(botonLogro(new Rect(anchoInfo, finalInfo + altoBotonLogro, anchoBotonLogro, altoLetra), "Fast!", 0, 1)) {}
				if(botonLogro(new Rect(anchoInfo, finalInfo + 2 * altoBotonLogro, anchoBotonLogro, altoLetra), "Faster!", 0, 2)) {}
				if(botonLogro(new Rect(anchoInfo, finalInfo + 3 * altoBotonLogro, anchoBotonLogro, altoLetra), "The Fastest!", 0, 3)) {}
				if(botonLogro(new Rect(anchoInfo, finalInfo + 4 * altoBotonLogro, anchoBotonLogro, altoLetra), "The Perfect Pilot", 0, 4)) {}
				if(botonLogro(new Rect(anchoInfo, finalInfo + 5 * altoBotonLogro, anchoBotonLogro, altoLetra), "Hall of Fame", 0, 5)) {}
			}
			box(new Rect(anchoInfo + anchoBotonLogro, finalInfo, anchoCanvas-(anchoInfo + anchoBotonLogro) - 20, altoCanvas - 50),string.Empty);
			// descripcionLogro comes from the last clicked achievement button or category tile.
			label(new Rect(anchoInfo + anchoBotonLogro + 10, finalInfo+5, anchoCanvas - (anchoInfo + anchoBotonLogro) - 30, altoCanvas - 30), descripcionLogro);
			
			GUI.EndGroup();
		}
	}

	/// <summary>
	/// Checks two conditions before racing. The circuit's required level must not exceed the
	/// player's, and the ship's model id must not exceed the circuit's getMaxModelo. Each failure
	/// fills in and shows the notice, then returns false.
	/// </summary>
	private bool comprobarCarrera() {
		if(escenario.getNivel() > jugador.getLevel()) {
			textoAviso = "Your rank is not high enough to compete on this race";
			anchoBotonAviso = Screen.width/5f - 20f;
			altoBotonAviso = Screen.height/15;
			mostrarAviso = true;
			return false;
		}

		if(jugador.getNave().getModelo().getIdModelo() > escenario.getMaxModelo()) {
			textoAviso = "The selected ship model is not allowed in this race";
			anchoBotonAviso = Screen.width/5f - 20f;
			altoBotonAviso = Screen.height/15;
			mostrarAviso = true;
			return false;
		}

		return true;
	}

	/// <summary>
	/// Picks a style for achieved or pending, adding "Seleccionado" when this index is the selected
	/// one; an achieved, selected entry uses "BotonLogroConseguidoSeleccionado". A click selects
	/// the entry and loads its description, and only that click returns true.
	/// </summary>
	private bool botonLogro(Rect rectangulo, string texto, int idEscenario, int numeroBoton) {
		// comprobar si ya has conseguido este logro, pintando el botón de un color diferente. Dar prioridad a lo que es la selección
		GUIStyle estilo;
		string nombreEstilo = "BotonLogroConseguido";
		if(jugador.getLogro(idEscenario, texto)) { // conseguido
			nombreEstilo = "BotonLogroConseguido";
		} else { // no conseguido
			nombreEstilo = "BotonLogroPendiente";
		}
		
		if(numeroBoton == logroSeleccionadoLogros) {
			nombreEstilo += "Seleccionado";
		}
		
		estilo = skinInterfaz.GetStyle(nombreEstilo);
		if(boton(rectangulo, texto, estilo)) {
			logroSeleccionadoLogros = numeroBoton;
			descripcionLogro = jugador.getDescripcionLogro(idEscenario, texto);
			return true;
		}
		return false;
	}
}
