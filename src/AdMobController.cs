/*
 * Wraps an Android Java ad object created in Awake, hiding its banner at start and showing it only
 * while mMostrarAD is true.
 */
using UnityEngine;
 
public class AdMobController : MonoBehaviour {
 static AdMobController s_Controller;
    static AndroidJavaObject jo;
	private bool mMostrarAD = true;
 
 
    void Awake() {
        s_Controller = this;
        DontDestroyOnLoad(transform.gameObject);
		
		
		jo = new AndroidJavaObject("com.zenrodex.admob.AdMob");
		
		HideBanner();
		
		
		// BillingController stores this same value under Adon when it finds the no-ad purchase, so
		// later launches start with ads off.
		if (PlayerPrefs.GetInt("Adon",0) == 141276)
			mMostrarAD = false;
    }
	
	public void MostrarAD ( bool mostrar ) {
		mMostrarAD = mostrar;
	}
	
	public bool getMostrarAD() {
		return mMostrarAD;
	}
	
	public void ShowBanner () {
		if (!mMostrarAD) return;
		
		if ( jo != null ) {
			jo.Call("showBanner");
		}
	}
	
	public void HideBanner () {
		if ( jo != null ) {
			jo.Call("hideBanner");
		}
	}
}
