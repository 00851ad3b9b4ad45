/*
 * Serves localized strings from one shared instance; the language code comes from PlayerPrefs key
 * "Language", defaulting to "en", and most public methods load it on first use. ReadKey returns
 * the key itself in English; otherwise it reads the first line of a Resources text asset named
 * key, underscore, language, and caches it per key. readText returns a whole asset with no cache.
 * SetLenguaje rewrites the preference and clears the cache.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using UnityEngine;

public class LanguageManager
{
	
  /*  Singleton  */
    #region singleton
    private static LanguageManager mInstance = null; 	
	
	/*	Dato miembro	*/
	private string mLenguaje;
	protected Hashtable mEtiquetas;
	
	/*  Constructora  */
    public LanguageManager()
    {
        //vacía por obligación
    }
 
    public static LanguageManager Instance 
	{
        get 
		{ 
			if (mInstance == null) 
			{  
				mInstance = new LanguageManager(); 
			}
    
			return mInstance; 
		}
	}
	#endregion

	/*	Cargar datos del usuario a partir del PlayerPrefs	*/
	public void LoadData()
	{
		mLenguaje = PlayerPrefs.GetString("Language", "en");

		// Recreated on every load so that labels cached for the previous language are dropped.
		mEtiquetas = new Hashtable();	
	}
	
	public string GetLenguaje(){
		if(mLenguaje == null){
			LoadData();
		}
		return mLenguaje;
	}
	
	public string GetNombreLenguaje(){
		if(mLenguaje == null){
			LoadData();
		}
		// Any code other than "en" is shown as Spanish.
		if(mLenguaje.Equals("en")){
			return ReadKey("English");
		}
		
		return ReadKey("Spanish");
	}
	
	public void SetLenguaje(string lenguaje){
		if(!mLenguaje.Equals(lenguaje)){
			PlayerPrefs.SetString("Language", lenguaje);
			LoadData();
		}
	}
	
	public string ReadKey(string key){
		
		if(mLenguaje == null){
			LoadData();
		}
		
		if (mLenguaje.Equals("en")){
			return key;
		}
				
		if(mEtiquetas[key] != null){
			return mEtiquetas[key] as string;
		}
				
		StringReader strReader = null;
        // With language "es", ReadKey("Credits") looks for the asset "Credits_es".
        TextAsset textAsset = (TextAsset)Resources.Load(key + "_" + mLenguaje, typeof(TextAsset));

        if (textAsset != null)
            strReader = new StringReader(textAsset.text);
        else{
            // A missing asset caches the key itself, so later calls skip Resources.Load.
            mEtiquetas[key] = key;
            return key;
        }

        if (strReader != null){
			// An empty asset gives null here; that null is cached but fails the check above, so
			// the asset is loaded again on the next call.
			string textoClave = strReader.ReadLine();

			mEtiquetas[key] = textoClave;
			
            return textoClave;
		}
        else{
			return key;
		}
	}
	
	public string readText(string resourceName){

		if(mLenguaje == null){
			LoadData();
		}
		
		StringReader strReader = null;
        TextAsset textAsset = (TextAsset)Resources.Load(resourceName + "_" + mLenguaje, typeof(TextAsset));

        if(textAsset != null){
			strReader = new StringReader(textAsset.text);
		}
        else{
			return resourceName;
		}
			
		if (strReader != null){
			string textoClave = strReader.ReadToEnd();

            return textoClave;
		}
        else{
			return resourceName;
		}
	}
	
	public string TextoOrdinal(int numero){
		
		if(mLenguaje == null){
			LoadData();
		}
		
		// English numbers from 4 up get "th", so 11 gives "11th" and 21 gives "21th".
		if(mLenguaje.Equals("es"))
			return TextoOrdinalES(numero);
		// Every code other than "es" falls back to English ordinals.
		return TextoOrdinalEN(numero);
	}
	
	private string TextoOrdinalES(int numero){
		return string.Empty + numero + "º";
	}
	
	private string TextoOrdinalEN(int numero){
		switch(numero) {
		case 1: return "1st";
		case 2: return "2nd";
		case 3: return "3rd";
		default: return string.Empty + numero + "th";
		}	
	}
}
