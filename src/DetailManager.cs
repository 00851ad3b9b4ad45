using UnityEngine;

/// <summary>
/// Lazy singleton holding the graphics detail: 0 low, 1 medium, 2 high, kept in PlayerPrefs.
/// </summary>
public class DetailManager
{
	
  /*  Singleton  */
    #region singleton
    private static DetailManager mInstance = null;
	
	/*  Constructora  */
    public DetailManager()
    {
        //vacía por obligación
    }
 
    /// <summary>
    /// The instance is created on first access, on a single calling thread, as LanguageManager's.
    /// </summary>
    public static DetailManager Instance 
	{
        get 
		{ 
			if (mInstance == null) 
			{  
				mInstance = new DetailManager(); 
			}
    
			return mInstance; 
		}
	}
	#endregion

	/// <summary>
	/// The saved quality, high when nothing is saved.
	/// </summary>
	public int GetQuality(){
		return PlayerPrefs.GetInt("Quality", 2);
	}
	
	public void SetQuality(int quality){
		PlayerPrefs.SetInt("Quality", quality);
	}
	
	public string GetNombreQuality(){
		switch(GetQuality()) {
		case 0: return LanguageManager.Instance.ReadKey("Low");
		case 1: return LanguageManager.Instance.ReadKey("Medium");
		default: return LanguageManager.Instance.ReadKey("High");
		}
	}
}
