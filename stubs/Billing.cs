// Stand-in for the Java plug-in com.zenrodex.billing.Billing, the store's in-app billing. It
// answers as the store would, through messages to the GameObject "Billing" at the next frame, and
// it answers unpaid: nothing is owned and a purchase fails. Only a test's own call may set
// storeAvailable to false, a store that doesn't answer.
using UnityEngine;

namespace com.zenrodex.billing
{
	public class Billing
	{
		/// <summary>Whether the store's service answers at all.</summary>
		public static bool storeAvailable = true;
		int mEstadoCompra;

		internal static void Reiniciar() { storeAvailable = true; }

		static void Responder(string metodo, string mensaje) { Engine.EnviarMensaje("Billing", metodo, mensaje); }

		public void prepararBilling()
		{
			if (storeAvailable) Responder("BillingReady", "Billing service ready");
			else Responder("BillingError", "Billing service unavailable");
		}

		public void leerInventario()
		{
			if (storeAvailable) Responder("InventarioReady", "No purchases");
			else Responder("InventarioError", "Inventory unavailable");
		}

		/// <summary>Whether the purchase that removes the ads is owned: never, here.</summary>
		public bool libreAD() { return false; }

		public void comprarNoAd()
		{
			mEstadoCompra = -1;
			Responder("PurchaseError", "Purchase refused");
		}

		/// <summary>1 bought, -1 failed or cancelled, 0 none yet.</summary>
		public int estadoCompraNoAD() { return mEstadoCompra; }

		/// <summary>Gives back the owned purchase: there is none.</summary>
		public void consumirAD() { }

		public void destruirBilling() { Engine.Evento("billing closed"); }
	}
}
