/*
 * Draws the game's main menu with Unity's immediate-mode GUI and switches between the main
 * buttons, options, about, ad-removal purchase and quit panels through boolean flags that OnGUI
 * checks in a fixed priority order on every pass. Start finds the ad and billing objects by name
 * and either switches ads off or asks billing to check for a purchase. Update shows the opening ad
 * once, maps Escape to closing the open panel or raising the quit question, and runs the timed
 * quit. Layout is recomputed every frame from the screen size and keeps menu elements above a
 * banner strip whose height comes from the screen dpi. The notice text and button-size fields
 * inherited from Manager are filled in here before the modal notice or question is shown.
 */
using UnityEngine;

public class MainMenu : Manager {

	public GUISkin 	skinInterfaz;
	public GUISkin 	skinVentanas;
	public Texture2D texturaFondo;
	public Texture2D texturaTitulo;
	/// <summary>
	/// One-shot guard: the first Update fires the start ad and shows the banner, then clears this
	/// so neither happens again.
	/// </summary>
	private bool 	showStartAD = true;
	/// <summary>
	/// Panel flags. OnGUI tests the notice first, then salir, about, options and comprarPubli, and
	/// falls back to the main buttons, so only the first flag that is set gets drawn.
	/// </summary>
	private bool	salir = false;
	private bool 	about = false;
	private bool	options = false;
	private bool 	comprarPubli = false;
	/// <summary>
	/// Set once a purchase has been started; it turns the purchase panel into a status view that
	/// polls billing each frame until the purchase is cancelled or succeeds.
	/// </summary>
	private bool	esperarRespuestaPubli = false;
	/// <summary>
	/// Slider value in the range 0.5–2.0. It is written to PlayerPrefs "Sensitivity" only when the
	/// options panel closes through OK or Escape.
	/// </summary>
	private float 	valorSensitivity = 1.0f;
	/// <summary>
	/// Once set, OnGUI draws only the background and title, and Update counts tiempoSalir up to 1.5
	/// seconds before quitting.
	/// </summary>
	private bool 	cerrarPrograma = false;
	private float 	tiempoSalir = 0;
	public  Font 	fuenteBotonesRate;
	/// <summary>
	/// Makes the exit ad fire only once during the quit countdown.
	/// </summary>
	private bool 	mostrarBannerSalida = true;
	
	//Giftiz
	public Texture2D m_GiftizTextureInvisible;
	public Texture2D m_GiftizTextureNaked;
	public Texture2D m_GiftizTextureBadge;
	public Texture2D m_GiftizTextureWarning;
	
	/// <summary>
	/// Looked up by name in Start. Every ad or billing call fetches the component from these
	/// objects again with GetComponent.
	/// </summary>
	private GameObject m_AdMobController;
	private GameObject m_BillingController;
	
	/// <summary>
	/// Pixel height kept clear at the bottom of the screen for the banner; the Giftiz button and
	/// the rate box sit above it.
	/// </summary>
	private float m_TamanoBanner;

	void Awake()
	{
	}

	// Use this for initialization
	void Start () {

		m_AdMobController = GameObject.Find("AdMob");
		m_BillingController = GameObject.Find("Billing");
		// The compared value is the one written after a successful or already-owned purchase, so
		// ads stay off on later launches. Without it, billing checks for the purchase instead.
		if(PlayerPrefs.GetInt("Adon") == 141276)
		{
			m_AdMobController.GetComponent<AdMobController>().HideBanner();
			m_AdMobController.GetComponent<AdMobController>().MostrarAD(false);
			AdBuddizBinding.mostrarAds(false);
		}
		else
		{
			m_BillingController.GetComponent<BillingController>().ComprobarPublicidad();
		}
		
		// Scales 95 px from a 160 dpi baseline. For example, 320 dpi gives 190 and 120 dpi gives
		// 71.25, which is raised to 95. A reported dpi of 0 also ends at 95.
		m_TamanoBanner = 95 * (Screen.dpi / 160f);
		if(m_TamanoBanner < 95)
		{
			m_TamanoBanner = 95;
		}
	}
	
	void Update()
	{
		if(showStartAD)
		{
			AdBuddizBinding.showAd();
			showStartAD = false;
			m_AdMobController.GetComponent<AdMobController>().ShowBanner();
		}
		// Escape closes about or options first, and the options path saves the slider value. Only
		// when neither panel is open does it raise the quit question.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(about)
			{
				m_AdMobController.GetComponent<AdMobController>().ShowBanner();
				about = false;
			}
			else if(options)
			{
				PlayerPrefs.SetFloat("Sensitivity", valorSensitivity);
				m_AdMobController.GetComponent<AdMobController>().ShowBanner();
				options = false;
			}
			else
			{
				// A language key, not final text. pregunta translates it through readText.
				textoAviso = "TextoPreguntaQuit";
				anchoBotonAviso = Screen.width / 5f - 20;
				altoBotonAviso = Screen.height / 10f;
				salir = true;
			}
		}
		if(cerrarPrograma)
		{
			if(mostrarBannerSalida)
			{
				AdBuddizBinding.showAd();
				mostrarBannerSalida = false;
			}
			// The time is checked before it is incremented, so the quit runs on the first frame
			// after the accumulated time reaches 1.5 s. Billing is torn down before
			// Application.Quit.
			if(tiempoSalir >= 1.5)
			{
				
				m_BillingController.GetComponent<BillingController>().DestruirBilling();
				
				Application.Quit();
			}
			tiempoSalir += Time.deltaTime;
		}
	}

	void OnGUI()
	{
		GUI.skin = skinInterfaz;
		setGUIFontSize();
		//Fondoooo
		for (float i = 0; i < Screen.width; i += 1024) {
			for (float j = 0; j < Screen.height; j += 1024) {
				GUI.Box (new Rect (i, j, 1024f, 1024f), texturaFondo);
			}
		}
		// The title is half the screen width, capped at 1024, and keeps a 1024:256 ratio. A
		// 1280-wide screen gives a title 640 wide and 160 tall.
		float anchoTitulo = Screen.width / 2.0f;
		float largoTitulo = 256;
		
		if(anchoTitulo >= 1024)
			anchoTitulo = 1024;
		
		largoTitulo = largoTitulo*(anchoTitulo/1024);
		
		float anchoBoton = Screen.width / 3.0f;
		float largoBoton = Screen.height / 2.0f;
		
		// The centred button block is shrunk so that its bottom stays above the banner. With a
		// height of 320 and a banner of 95, the block is 160 and its bottom is 80+160=240, which
		// is more than 225, so the block drops to 145.
		if((Screen.height - largoBoton)/2 + largoBoton > Screen.height - m_TamanoBanner)
		{
			largoBoton -= ((Screen.height - largoBoton)/2 + largoBoton) - (Screen.height - m_TamanoBanner);
		}
		
		// The title is placed so that its bottom edge meets the top of the centred button block.
		GUI.DrawTexture(new Rect((Screen.width - anchoTitulo)/2.0f,(Screen.height - largoBoton)/2.0f - largoTitulo,anchoTitulo,largoTitulo),texturaTitulo, ScaleMode.ScaleToFit, true);
		
		if(cerrarPrograma)
		{
			return;
		}
		
		// The notice has priority over every panel. While it is up, boton also ignores clicks.
		if(mostrarAviso)
		{
			aviso();
		}
		else if(salir)
		{
			// pregunta returns 0 while unanswered, 1 for YES and 2 for NO. A YES resets the
			// countdown that Update uses.
			int respuesta = pregunta();
			
			if(respuesta == 1)
			{
				cerrarPrograma = true;
				tiempoSalir = 0;
			}
			else if(respuesta == 2)
				salir = false;
		}
		else if(about)
		{
			GUI.skin = skinVentanas;
			GUI.Box(new Rect(30,30,Screen.width - 60, Screen.height - 60), "About \"Space Racer\"");
			
			// Row height is the size of the selected font plus 8. Each label/link pair adds 10 px
			// of extra gap.
			float tamanoBoton = fontSizes[fuenteSeleccionada] + 8;
			
			GUI.Label(new Rect(50,60,Screen.width-100, tamanoBoton), "Art and Programming: Carlos Vega");
			
			if (GUI.Button(new Rect(50,60+tamanoBoton,Screen.width-100, tamanoBoton), "Carlos Vega", skinVentanas.GetStyle("LabelPopularity")))
				Application.OpenURL("market://search?q=pub:Carlos Vega");
			
			
			
			GUI.Label(new Rect(50,70+2*tamanoBoton,Screen.width-100, tamanoBoton), "\"Protoculture\" and \"Coburn\" fonts: Elena Marsh");
			
			if (GUI.Button(new Rect(50,70+3*tamanoBoton,Screen.width-100, tamanoBoton), "www.fontworks.example", skinVentanas.GetStyle("LabelPopularity")))
				Application.OpenURL("http://www.fontworks.example");
			
			GUI.Label(new Rect(50,80+4*tamanoBoton,Screen.width-100, tamanoBoton), "This game was made with Unity3D game engine");
			if (GUI.Button(new Rect(50,80+5*tamanoBoton,Screen.width-100, tamanoBoton), "www.unity3d.com", skinVentanas.GetStyle("LabelPopularity")))
				Application.OpenURL("http://unity3d.com/");
			
			
			
			
			if(boton(new Rect((Screen.width - 60)/2f, Screen.height - 80,60,40), "OK"))
			{
				m_AdMobController.GetComponent<AdMobController>().ShowBanner();
				about = false;
			}
		}
		else if(options)
		{
			// The options panel takes 40% of the width and all the height below the title plus a
			// 25 px margin.
			anchoBoton = Screen.width / 2.5f;
			largoBoton = Screen.height - largoTitulo - 25;
			
			float separacionY = largoTitulo + 25;
			
			GUI.skin = skinVentanas;
			GUI.BeginGroup(new Rect((Screen.width - anchoBoton)/2,separacionY,anchoBoton,largoBoton));
			
				box(new Rect(0,0,anchoBoton,largoBoton), "Options");
			
				float tamanoBoton = fontSizes[fuenteSeleccionada] + 12;
			  	// The language toggles between "en" and "es"; any other current language switches
			  	// to "en".
			  	if(boton(new Rect(10, tamanoBoton,anchoBoton-20, tamanoBoton), LanguageManager.Instance.ReadKey("Language") + ": " + LanguageManager.Instance.GetNombreLenguaje()))
				{
					string _lenguaje = LanguageManager.Instance.GetLenguaje();
					if(_lenguaje.Equals("en"))
						_lenguaje = "es";
					else
						_lenguaje = "en";
					LanguageManager.Instance.SetLenguaje(_lenguaje);
				}
			
				// Quality cycles 0→2→1→0. Values outside 0–2 are passed back to SetQuality
				// unchanged.
				if(boton(new Rect(10, 2*tamanoBoton+10,anchoBoton-20, tamanoBoton), LanguageManager.Instance.ReadKey("Graphics Detail") + ": " + DetailManager.Instance.GetNombreQuality()))
				{
					int _quality = DetailManager.Instance.GetQuality();
					if(_quality == 0)
						_quality = 2;
					else if(_quality == 1)
						_quality = 0;
					else if(_quality == 2)
						_quality = 1;
					DetailManager.Instance.SetQuality(_quality);
				}
			
				// Switching vibration on also sets Filter to 0.3, which the next button reads as
				// filtering on. Switching it off rewrites Filter with its current value.
				int vibrate = PlayerPrefs.GetInt("Vibrate", 0);
			  	if(boton(new Rect(10, 3*tamanoBoton+20,anchoBoton-20, tamanoBoton), LanguageManager.Instance.ReadKey("Vibration") + ": " + LanguageManager.Instance.ReadKey(vibrate > 0 ? "On" : "Off")))
				{
					PlayerPrefs.SetInt("Vibrate", vibrate > 0 ? 0 : 1);
					PlayerPrefs.SetFloat("Filter", vibrate > 0 ? PlayerPrefs.GetFloat("Filter", 1.0f) : 0.3f);
				}
			
				// Filtering counts as on below 0.9. The button toggles between 1.0 (off) and 0.3
				// (on).
				float filter = PlayerPrefs.GetFloat("Filter",1.0f);
			  	if(boton(new Rect(10, 4*tamanoBoton+30,anchoBoton-20, tamanoBoton), LanguageManager.Instance.ReadKey("Accelerometer Filtering") + ": " + LanguageManager.Instance.ReadKey(filter < 0.9f ? "On" : "Off")))
				{
					PlayerPrefs.SetFloat("Filter", filter < 0.9f ? 1.0f : 0.3f);
				}
			
				box(new Rect(10, 5*tamanoBoton+35,anchoBoton-20, 2*tamanoBoton), "Steering Sensitivity");
				valorSensitivity = GUI.HorizontalSlider(new Rect(20,6*tamanoBoton+35,anchoBoton-40,tamanoBoton/2), valorSensitivity, 0.5f, 2.0f);
			
			float anchoOk = 60f;
			// The OK button widens on screens at least 1024 wide; 1280 gives 60×1.6=96. Its x
			// position is still centred for 60, so a wider button extends to the right.
			if(Screen.width >= 1024)
				anchoOk *= Screen.width / 800f;
			if(boton(new Rect((anchoBoton - 60)/2f, largoBoton - tamanoBoton - 5,anchoOk, tamanoBoton), "OK"))
			{
				PlayerPrefs.SetFloat("Sensitivity", valorSensitivity);
				
				m_AdMobController.GetComponent<AdMobController>().ShowBanner();
				
				options = false;
			}
				
			GUI.EndGroup();
		}
		else if(comprarPubli)
		{
			GUI.skin = skinVentanas;
			box(new Rect(30,30,Screen.width - 60, Screen.height - 60), "Remove ADS");
			
			float tamanoBoton = fontSizes[fuenteSeleccionada] + 8;
			
			float altoOK = 2.0f*tamanoBoton;
			
			float anchoOK = (Screen.width - 60)/4f;
			
			
			// Before buying, the panel offers buy or cancel. Buying hands the purchase to billing
			// and switches to the waiting view.
			if(!esperarRespuestaPubli)
			{
				
				GUI.Label(new Rect(50,30+tamanoBoton,Screen.width-100, Screen.height - 60 - 30 - tamanoBoton), LanguageManager.Instance.readText("TextoComprarNoAd"));
				
				if(boton(new Rect((Screen.width - 60)/4f, Screen.height-altoOK - 35f, anchoOK, altoOK), "OK (0.70 EUR)"))
				{
					m_BillingController.GetComponent<BillingController>().ComprarNoAd();
					esperarRespuestaPubli = true;
				}
				if(boton(new Rect((Screen.width - 60)*3f/4f, Screen.height-altoOK - 35f, anchoOK, altoOK), "Cancel"))
				{
					comprarPubli = false;
					m_AdMobController.GetComponent<AdMobController>().ShowBanner();
				}
			}
			else
			{
				// In the waiting view, cancellation is checked before success. OK appears only
				// after one of them, so until then the panel keeps showing the in-progress text.
				string respuesta = "TextoComprando";
				bool mostrarOK = false;
				if(m_BillingController.GetComponent<BillingController>().CompraNoADCancelada())
				{
					respuesta = "TextoErrorCompra";
					mostrarOK = true;
				}
				else if(m_BillingController.GetComponent<BillingController>().CompraNoADCorrecta())
				{
					respuesta = "TextoCompraAceptada";
					// Persists the same marker that Start tests, so ads stay disabled on later
					// runs.
					PlayerPrefs.SetInt("Adon", 141276);
					m_AdMobController.GetComponent<AdMobController>().MostrarAD(false);
					AdBuddizBinding.mostrarAds(false);
					mostrarOK = true;
				}
				GUI.Label(new Rect(50,30+tamanoBoton,Screen.width-100, Screen.height), LanguageManager.Instance.readText(respuesta));
				if(mostrarOK && boton(new Rect((Screen.width - anchoOK)/2, Screen.height-altoOK - 35f, anchoOK, altoOK), "OK"))
				{
					comprarPubli = false;
					esperarRespuestaPubli = false;
					m_AdMobController.GetComponent<AdMobController>().ShowBanner();
				}
			}
		}
		else
		{
			// Main menu: three buttons stacked in the block, each a quarter of the block height
			// and 75% of its width. A 300-wide block gives 225-wide buttons with an 18.75 px top
			// and bottom margin.
			GUI.BeginGroup(new Rect((Screen.width - anchoBoton)/2, (Screen.height - largoBoton)/2,anchoBoton,largoBoton));
		
			float playAltura = largoBoton / 4;
			float playAncho = anchoBoton * 0.75f;
			float espacio = anchoBoton * 0.25f;

			if(boton(new Rect((anchoBoton - playAncho)/2, espacio/4.0f, playAncho, playAltura), "Start Game"))
			{
				m_AdMobController.GetComponent<AdMobController>().HideBanner();
				Application.LoadLevel("Hangar");
			}
			if(boton(new Rect((anchoBoton - playAncho)/2, (largoBoton - playAltura)/2,playAncho,playAltura), "Help"))
			{
				m_AdMobController.GetComponent<AdMobController>().HideBanner();
				
				Application.LoadLevel("Help");
			}
			if(boton(new Rect((anchoBoton - playAncho)/2, largoBoton - playAltura - espacio/4.0f, playAncho, playAltura), "Options"))
			{
				m_AdMobController.GetComponent<AdMobController>().HideBanner();
				
				options = true;
				valorSensitivity = PlayerPrefs.GetFloat("Sensitivity",1.0f);
			}
			
			GUI.EndGroup();
			
			// Botón de Giftiz
			botonGiftiz();
			
			
			GUI.skin = skinVentanas;
			// The rate box fills the right fifth of the screen. Screens up to 480 wide use the
			// dedicated font instead of the size-based one.
			float anchoBotonesRate = Screen.width / 5.0f - 20;
			float altoBotonesRate = Screen.height / 15.0f;
			if(Screen.width <= 480)
				GUI.skin.font = fuenteBotonesRate;
			else
				setGUIFontSize();
			
			// The box holds three rows while ads are still shown, because the Remove ADS button is
			// then present, and otherwise only rate and like.
			float altoBoxRate = 30f + 3 * altoBotonesRate + 10;
			if(!m_AdMobController.GetComponent<AdMobController>().getMostrarAD())
				altoBoxRate = 30f + 2 * altoBotonesRate;
			
			GUI.BeginGroup(new Rect(4*Screen.width/5, Screen.height - altoBoxRate - m_TamanoBanner - 10, Screen.width/5, altoBoxRate));
			
			GUI.Box(new Rect(0,0,Screen.width/5, altoBoxRate), string.Empty);
			if (boton(new Rect(10,10,anchoBotonesRate, altoBotonesRate), "Rate Game"))
				Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.SpaceRacer");
			
			if (boton(new Rect(10,20+altoBotonesRate,anchoBotonesRate, altoBotonesRate), "Like!"))	
				Application.OpenURL("https://www.facebook.com/SpaceRacer3d");
			
			if(m_AdMobController.GetComponent<AdMobController>().getMostrarAD())
			{
				if(boton(new Rect(10,30+2*altoBotonesRate,anchoBotonesRate, altoBotonesRate), "Remove ADS"))
				{
					// If billing is not ready, a notice is shown. If the purchase is already
					// owned, ads are switched off persistently with a notice. Otherwise the
					// purchase panel opens with the banner hidden.
					if(m_BillingController.GetComponent<BillingController>().BillingInicializado())
					{
						if(m_BillingController.GetComponent<BillingController>().TieneNoAD())
						{
							textoAviso = LanguageManager.Instance.readText("TextoYaTieneCompra");
							anchoBotonAviso = Screen.width / 5f - 20;
							altoBotonAviso = Screen.height / 10f;
							mostrarAviso = true;
							PlayerPrefs.SetInt("Adon", 141276);
							m_AdMobController.GetComponent<AdMobController>().HideBanner();
							m_AdMobController.GetComponent<AdMobController>().MostrarAD(false);
							AdBuddizBinding.mostrarAds(false);
						}
						else
						{
							m_AdMobController.GetComponent<AdMobController>().HideBanner();
							comprarPubli = true;
						}
					}
					else
					{
						textoAviso = LanguageManager.Instance.readText("TextNoBilling");
						anchoBotonAviso = Screen.width / 5f - 20;
						altoBotonAviso = Screen.height / 10f;
						mostrarAviso = true;
					}
				}
			}
			GUI.EndGroup();
			
		}
	}
	
	
	
	/// <summary>
	/// Both the normal and active backgrounds get the state texture, so the button looks the same
	/// when pressed. It is square and sits bottom-left above the banner.
	/// </summary>
	void botonGiftiz()
	{
		// Get Giftiz button state
		skinInterfaz.GetStyle("BotonGiftiz").active.background = GetGiftizButtonTexture();
		skinInterfaz.GetStyle("BotonGiftiz").normal.background = skinInterfaz.GetStyle("BotonGiftiz").active.background;
		
		float tamanoBoton = getTamanoGiftiz();

		// Check button press
		if (GUI.Button(new Rect(10, Screen.height - tamanoBoton - m_TamanoBanner - 10, tamanoBoton, tamanoBoton), string.Empty, skinInterfaz.GetStyle("BotonGiftiz")))
		{
			// Launch Giftiz Wall
			GiftizBinding.buttonClicked();
		}
	}
	
	float getTamanoGiftiz()
	{
		// Screen.width / 10 is integer division, clamped to 30–128. For example, 805 gives 80,
		// 1920 gives 192 capped to 128, and 240 gives 24 raised to 30.
		float giftizSize = Screen.width / 10;
		
		if(giftizSize > 128)
			giftizSize = 128;
		if(giftizSize < 30)
			giftizSize = 30;
		
		return giftizSize;
	}
	
	/// <summary>
	/// Maps the binding's current state to one of the four textures. Any state not listed returns
	/// null.
	/// </summary>
	public Texture2D GetGiftizButtonTexture()
	{
		Texture2D giftizButtonTexture = null;
		// Render Giftiz button depending on the state
		switch (GiftizBinding.giftizButtonState)
		{
			case GiftizBinding.GiftizButtonState.GIFTIZ_BUTTON_INVISIBLE:
				giftizButtonTexture = m_GiftizTextureInvisible;
				break;
			case GiftizBinding.GiftizButtonState.GIFTIZ_BUTTON_NAKED:
				giftizButtonTexture = m_GiftizTextureNaked;
				break;
			case GiftizBinding.GiftizButtonState.GIFTIZ_BUTTON_BADGE:
				giftizButtonTexture = m_GiftizTextureBadge;
				break;
			case GiftizBinding.GiftizButtonState.GIFTIZ_BUTTON_WARNING:
				giftizButtonTexture = m_GiftizTextureWarning;
				break;
		}
		return giftizButtonTexture;
	}
}
