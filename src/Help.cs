using UnityEngine;

public class Help : Manager
{
	public GUISkin skinInterfaz;
	public Texture[] texturasPasos;
	private bool salir;
	/// <summary>
	/// Starts on page 0, "Main Screen". Valid range is 0 to 9, matching ultimoPasoAyuda in OnGUI.
	/// </summary>
	private int pasoAyuda = 0;
	
	/// <summary>
	/// Escape only raises the quit prompt. OnGUI draws it and acts on the answer, so nothing leaves
	/// the scene here.
	/// </summary>
	void Update ()
	{
		//Aviso en caso de que se pulse el botón atrás
		if (Input.GetKeyDown(KeyCode.Escape)) {
			textoAviso = "Do you really want to quit?";
			anchoBotonAviso = Screen.width/5f - 20f;
			altoBotonAviso = Screen.height/10f;
			salir = true;
		}
	}
	
	void OnGUI ()
	{
		//Establecemos Skin de GUI para dibujar los botones
		GUI.skin = skinInterfaz;
	
		setGUIFontSize();
		
		int ultimoPasoAyuda = 9;
		
		// While the prompt is up, the help pages and their buttons are not drawn at all. The
		// full-screen box covers whatever remains.
		if (salir){
			//Caja que tapa la pantalla para apagar los botones
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),string.Empty);
			// pregunta() returns 1 to leave for MainMenu and 2 to drop the prompt. Any other value
			// keeps the prompt open on the next frame.
			int respuesta = pregunta();
			if(respuesta == 1){
				Application.LoadLevel("MainMenu");
			}
			else if(respuesta == 2){
				salir = false;
			}
			
			//Resto de botones y demás componentes
		}
		else{
			float alturaBoton = Screen.height/15;
			float anchoBoton = Screen.width/5f - 20f;
			string textoAyuda = string.Empty;
			
			//título de la pantalla
			string titulo = "Main Screen";
			//imagen en la parte superior
			int indiceImagen = 0;
			
			// Each page sets a title and an index into texturasPasos. Pages 0-5 use image 0, 6-8
			// use image 1 and 9 uses image 2, so the array needs at least three entries.
			switch(pasoAyuda){
			case 0:
				titulo = LanguageManager.Instance.ReadKey("Main Screen");
				break;
			case 1:
				titulo = LanguageManager.Instance.ReadKey("Credits");
				break;
			case 2:
				titulo = LanguageManager.Instance.ReadKey("Popularity");
				break;
			case 3:
				titulo = LanguageManager.Instance.ReadKey("Achievements");
				break;
			case 4:
				titulo = LanguageManager.Instance.ReadKey("Your Ships");
				break;
			case 5:
				titulo = LanguageManager.Instance.ReadKey("The Race");
				break;
			case 6:
				titulo = LanguageManager.Instance.ReadKey("The Race");
				indiceImagen = 1;
				break;
			case 7:
				titulo = LanguageManager.Instance.ReadKey("The controls");
				indiceImagen = 1;
				break;
			case 8:
				titulo = LanguageManager.Instance.ReadKey("Rewards");
				indiceImagen = 1;
				break;
			case 9:
				titulo = LanguageManager.Instance.ReadKey("About") + " \"Space Racer\"";
				indiceImagen = 2;
				break;
			}
			
			//Caja con decoración
			GUI.Box(new Rect(0,0,Screen.width,Screen.height), titulo);
			
			// Top offset is the font size plus 8 pixels scaled to a 320-pixel-high reference. For
			// example, a 640-pixel screen adds 16.
			float alturaActual = fontSizes[fuenteSeleccionada] + 8 * (Screen.height/320f);
			
			// Pages below the last one show a 256x128 image and the text resource "TextoAyuda"
			// plus the page number, for example TextoAyuda4.
			if(pasoAyuda < ultimoPasoAyuda){
				//imagen del paso de ayuda actual
				GUI.Box(new Rect((Screen.width-256)/2f, alturaActual, 256f, 128f), texturasPasos[indiceImagen]);
				//cargar las frases de ayuda para cada pantalla
				textoAyuda = LanguageManager.Instance.readText("TextoAyuda" + pasoAyuda);
				
				//Label del texto de ayuda
				GUI.Label(new Rect(20f, alturaActual + 138f, Screen.width - 40f, Screen.height - 188f - alturaBoton), textoAyuda);
			}
			else{
				//imagen del paso de ayuda actual
				GUI.Box(new Rect((Screen.width-256)/2f, alturaActual, 256f, 64f), texturasPasos[indiceImagen]);
				
				//Texto final con información sobre el autor
				float tamanioFuente = fontSizes[fuenteSeleccionada] + 8;
				// The author name is used twice, once in the label and once as the text of the
				// store link button.
				string textoRecurso = LanguageManager.Instance.readText("TextoNombreAutor");
				GUI.Label(new Rect(50f, alturaActual + 74,  Screen.width - 100f, tamanioFuente), LanguageManager.Instance.readText("TextoAboutArtProgramming") + ": " + textoRecurso);
				//botón para víncula a la URL deseada
				if(GUI.Button(new Rect(50f, alturaActual + 74 + tamanioFuente,  Screen.width - 100f, tamanioFuente), textoRecurso, skinInterfaz.GetStyle("LabelPopularity"))){
					Application.OpenURL("market://search?q=pub:Sample Studio");
				}
				
				//fuentes utilizadas
				GUI.Label(new Rect(50f, alturaActual + 84 + tamanioFuente*2f,  Screen.width - 100f, tamanioFuente), LanguageManager.Instance.readText("TextoAboutFonts"));
				//botón para víncula a la URL deseada
				if(GUI.Button(new Rect(50f, alturaActual + 84 + tamanioFuente*3f,  Screen.width - 100f, tamanioFuente), "www.pixelsagas.com", skinInterfaz.GetStyle("LabelPopularity"))){
					Application.OpenURL("http://www.pixelsagas.com");
				}
				
				//Motor utilizado
				GUI.Label(new Rect(50f, alturaActual + 94 + tamanioFuente*4f,  Screen.width - 100f, tamanioFuente), LanguageManager.Instance.readText("TextoAboutUnity"));
				if(GUI.Button(new Rect(50f, alturaActual + 94 + tamanioFuente*5f,  Screen.width - 100f, tamanioFuente), "www.unity3d.com", skinInterfaz.GetStyle("LabelPopularity"))){
					Application.OpenURL("http://unity3d.com/");
				}
				
			}

			//botón de pasoAyuda anterior
			if(boton(new Rect(20f, Screen.height - alturaBoton - 20f, anchoBoton, alturaBoton), "Previous")){
				// Previous and Next wrap around, so the pages form a ring of 0 to 9.
				pasoAyuda--;
				if(pasoAyuda < 0){
					pasoAyuda = ultimoPasoAyuda;
				}
			}
			
			//botón de pasoAyuda siguiente
			if(boton(new Rect(Screen.width - anchoBoton - 20f, Screen.height - alturaBoton - 20f, anchoBoton, alturaBoton), "Next")){
				pasoAyuda++;
				if(pasoAyuda > ultimoPasoAyuda){
					pasoAyuda = 0;
				}
			}
			
			//botón de salir
			if(boton(new Rect((Screen.width - anchoBoton)/2f, Screen.height - alturaBoton - 20f, anchoBoton, alturaBoton), "Back")){
				Application.LoadLevel("MainMenu");
			}
		}
	}
}
