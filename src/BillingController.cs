using UnityEngine;

public class BillingController : MonoBehaviour {
    static BillingController s_Controller;
    static AndroidJavaObject jo;
	
	/// <summary>
	/// States use 0 for pending, 1 for success and -1 for failure, as do mEstadoCompra and
	/// mEstadoInventario.
	/// </summary>
	int mEstadoBilling = 0;
	int mEstadoCompra = 0;
	int mEstadoInventario = 0;
	
	public GameObject m_AdMobController;
	
	private string mMensajeCompra = string.Empty;
	private string mMensajeEstado = string.Empty;
	private string mMensajeInventario = string.Empty;
	
	bool mComprobarPublicidad = true;
	
 
 
	// Use this for initialization
	void Awake () {		
		s_Controller = this;
        DontDestroyOnLoad(transform.gameObject);
		
		mComprobarPublicidad = true;
		
		jo = new AndroidJavaObject("com.zenrodex.billing.Billing");
		
		if ( jo != null ) {
			jo.Call("prepararBilling");
		}
	}
	
	// Update is called once per frame
	void Update () {	
		if ( jo != null ) {
		}
	}
	
	
	public bool BillingInicializado () {
		return mEstadoBilling == 1;
	}
	
	public int GetEstadoBilling () {
		return mEstadoBilling;
	}
	
	public void ComprarNoAd () {
		if ( jo != null && mEstadoBilling == 1 ) {
			jo.Call("comprarNoAd");
			 // Read right after the request; PurchaseOK and PurchaseError overwrite it when their
			 // messages arrive.
			 mEstadoCompra = jo.Call<int>("estadoCompraNoAD");
		}
	}
	
	public bool CompraNoADCancelada () {
		return mEstadoCompra == -1;
	}
	
	public bool CompraNoADCorrecta () {
		return mEstadoCompra == 1;
	}
	
	public bool TieneNoAD () {
		return jo != null && jo.Call<bool>("libreAD");
	}
	
	
	public void DestruirBilling () {
		if ( jo != null ) {
			jo.Call("destruirBilling");
		}
	}
	
	
	
	//Cuando la compra falla o se cancela, se envia el mensaje
	public void PurchaseError(string message)
    {
		mEstadoCompra = -1;
		mMensajeCompra = message;
    }
 
    //Cuando la compra se realiza correctamente, se envia el mensaje
    public void PurchaseOK(string message)
    {
		mEstadoCompra = 1;
		mMensajeCompra = message;
		GiftizBinding.inAppPurchase(0.7f);
		RefrescarInventario();
    }
	
	
	//Cuando el servicio esta listo, se envia el mensaje
	public void BillingReady(string message)
    {
		mEstadoBilling = 1;
		mMensajeEstado = message;
		
		// This read runs the pending startup ad check in InventarioReady, since
		// mComprobarPublicidad starts true.
		RefrescarInventario();
    }
 
    //Cuando el servicio no esta listo, se envia el mensaje
    public void BillingError(string message)
    {
		mEstadoBilling = -1;
		mMensajeEstado = message;
    }
	
	// RECUPERACION FUNCION DE INVENTARIO
	
	//Cuando el inventario se lee correctamente, se envia el mensaje
	public void InventarioReady(string message) {
		mEstadoInventario = 1;
		mMensajeInventario = message;
		// Only the first inventory read after startup, or after ComprobarPublicidad found no
		// inventory, turns ads off; later refreshes skip this.
		if (mComprobarPublicidad) {
			if ( TieneNoAD() ) {
				PlayerPrefs.SetInt("Adon",141276);
				m_AdMobController.GetComponent<AdMobController>().HideBanner();
				m_AdMobController.GetComponent<AdMobController>().MostrarAD(false);
				AdBuddizBinding.mostrarAds(false);
			}
			mComprobarPublicidad = false;
		}
	}
	
	//Cuando el inventario no se puede leer, se envia el mensaje
	public void InventarioError(string message) {
		mEstadoInventario = -1;
		mMensajeInventario = message;
	}
	
	public bool InventarioLeido () { 
		return mEstadoInventario == 1;
	}
	
	public string GetMensajeEstado () {
		return mMensajeEstado;
	}
	
	public string GetMensajeCompra () {
		return mMensajeCompra;
	}
	
	public string GetMensajeInventario () {
		return mMensajeInventario;
	}
	
	public void ConsumirNoAd() {
		if ( jo != null ) {
			jo.Call("consumirAD");
		}
	}
	
	public void RefrescarInventario () {
		if ( jo != null ) {
			// Reset to 0 so InventarioLeido stays false until InventarioReady or InventarioError
			// reports the new read.
			mEstadoInventario = 0;
			jo.Call("leerInventario");
		}
	}		
	
	
	public void ComprobarPublicidad() {
		if ( InventarioLeido() ) {
			if ( TieneNoAD() ) {
				PlayerPrefs.SetInt("Adon",141276);
				m_AdMobController.GetComponent<AdMobController>().HideBanner();
				m_AdMobController.GetComponent<AdMobController>().MostrarAD(false);
				AdBuddizBinding.mostrarAds(false);
			}
		}
		else {
			// Inventory not read yet, so defer the check to InventarioReady once the refresh
			// completes.
			mComprobarPublicidad = true;
			RefrescarInventario();
		}
	}

}
