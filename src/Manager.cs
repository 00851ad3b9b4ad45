/*
 * Base component for menu screens. It supplies shared immediate-mode GUI helpers: a progress bar,
 * a modal notice with OK, a yes/no question, and button, label and box wrappers that translate
 * text through LanguageManager and play the click sound. mostrarAviso is the shared modal state:
 * while it is true, boton reports no click, so whatever is drawn behind the notice cannot react
 * until aviso clears it. setGUIFontSize picks a font index from the screen width, and subclasses
 * read fontSizes at that index to size rows.
 */
using UnityEngine;

public class Manager : MonoBehaviour
{
	
	public Texture progressBackground;
	public Texture progressForeground;
	
	protected bool 		mostrarAviso = false;
	protected string 	textoAviso;
	protected float 	altoBotonAviso;
	protected float 	anchoBotonAviso;
	public AudioClip 	sonidoBotones;
		
	public Font[] fuentes;
	public int[] fontSizes;
	public int fuenteSeleccionada;
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public virtual void DrawProgress(Rect posicion, float progreso)
	{
		GUI.DrawTexture(posicion, progressBackground);
		// Progress is clamped to 0–1 before it scales the foreground width. For example, 0.25 on a
		// 200 px bar draws 50 px.
		GUI.DrawTexture(new Rect(posicion.x, posicion.y, posicion.width * Mathf.Clamp(progreso, 0, 1), posicion.height), progressForeground);
	}
	public virtual void aviso()
	{
		GUI.depth = 0;
		float anchoAviso = Screen.width / 2f;
		float altoAviso = Screen.height / 4f;
		// Centred dialog, half the screen wide and a quarter high. The OK button uses
		// anchoBotonAviso and altoBotonAviso, which the caller must set first.
		GUI.BeginGroup(new Rect((Screen.width - anchoAviso)/2, (Screen.height - altoAviso)/2, anchoAviso, altoAviso));
		box(new Rect(0,0,anchoAviso,altoAviso), textoAviso, GUI.skin.GetStyle("Aviso"));
		// Uses GUI.Button directly rather than boton, which would ignore this click because
		// mostrarAviso is still true.
		if(GUI.Button(new Rect((anchoAviso - anchoBotonAviso)/2, altoAviso - altoBotonAviso - 10, anchoBotonAviso, altoBotonAviso), "OK"))
		{
			audio.PlayOneShot(sonidoBotones, 1f);
			
			mostrarAviso = false;
		}
		
		GUI.EndGroup();
	}
	#region Preguntas
	public virtual int pregunta()
	{
		int respuesta = 0;
		GUI.depth = 0;
		float anchoAviso = Screen.width / 2f;
		float altoAviso = Screen.height / 4f;
		GUI.BeginGroup(new Rect((Screen.width - anchoAviso)/2, (Screen.height - altoAviso)/2, anchoAviso, altoAviso));
		
		GUI.Box(new Rect(0,0,anchoAviso,altoAviso), LanguageManager.Instance.readText(textoAviso),GUI.skin.GetStyle("Aviso"));
		
		// The button width is recomputed as a third of the dialog. The height keeps whatever the
		// caller last set.
		anchoBotonAviso = anchoAviso / 3;
		
		// The prompt's own buttons answer even while a notice is up; the notice is closed with it.
		bool avisoAbierto = mostrarAviso;
		mostrarAviso = false;
		if(boton(new Rect(anchoAviso/9, altoAviso - altoBotonAviso - 10, anchoBotonAviso, altoBotonAviso), "YES"))
		{
			mostrarAviso = false;
			respuesta = 1;
		}
		// Gaps are a ninth of the dialog width: YES starts at w/9 and NO at 2w/9 + w/3.
		if(boton(new Rect(anchoAviso/9 * 2 + anchoBotonAviso, altoAviso - altoBotonAviso - 10, anchoBotonAviso, altoBotonAviso), "NO"))
		{
			mostrarAviso = false;
			respuesta = 2;
		}
		
		if(respuesta == 0)
			mostrarAviso = avisoAbierto;
		GUI.EndGroup();
		GUI.depth = 1;
		
		return respuesta;
	}
	#endregion
	
	#region Botones
	/// <summary>
	/// A click counts only while no notice is open, and the click sound plays only for accepted
	/// clicks. The string overload also translates its text with ReadKey.
	/// </summary>
	public virtual bool boton(Rect rectangulo, Texture contenido, GUIStyle estilo = null)
	{
		if(estilo == null)
			estilo = GUI.skin.GetStyle("Button");
		
		GUI.depth = 1;
		if(GUI.Button(rectangulo, contenido, estilo))
		{
			if(mostrarAviso)
			{
				return false;
			}
			audio.PlayOneShot(sonidoBotones, 1f);
			
			return true;
		}
		return false;
	}
	public virtual bool boton(Rect rectangulo, string contenido, GUIStyle estilo = null)
	{
		if(estilo == null)
			estilo = GUI.skin.GetStyle("Button");
		
		GUI.depth = 1;
		if(GUI.Button(rectangulo, LanguageManager.Instance.ReadKey(contenido), estilo))
		{
			if(mostrarAviso)
			{
				return false;
			}
			audio.PlayOneShot(sonidoBotones, 1f);
			
			return true;
		}
		return false;
	}
	#endregion
	#region Textos
	public virtual void label(Rect rectangulo, string contenido, GUIStyle estilo = null)
	{
		if(estilo == null)
			estilo = GUI.skin.GetStyle("Label");
		
		GUI.Label(rectangulo, LanguageManager.Instance.ReadKey(contenido), estilo);
	}
	public virtual void box(Rect rectangulo, string contenido, GUIStyle estilo = null)
	{
		if(estilo == null)
			estilo = GUI.skin.GetStyle("Box");

		GUI.Box(rectangulo, LanguageManager.Instance.ReadKey(contenido), estilo);
	}
	#endregion
	
	protected virtual void setGUIFontSize()
	{
		// Width thresholds: ≤480 → 0, ≤854 → 1, <1280 → 2, <2000 → 3, otherwise 4. A 1280-wide
		// screen picks 3. fuentes needs at least five entries.
		fuenteSeleccionada = 4;
		if(Screen.width <= 480)
			fuenteSeleccionada = 0;
		else if(Screen.width <= 854)
			fuenteSeleccionada = 1;
		else if(Screen.width < 1280)
			fuenteSeleccionada = 2;
		else if(Screen.width < 2000)
			fuenteSeleccionada = 3;
		
		GUI.skin.font = fuentes[fuenteSeleccionada];
	}
}
