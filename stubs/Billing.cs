// Stand-in for the Java plug-in com.zenrodex.billing.Billing, the store's in-app billing. It
// answers as the store would, through messages to the GameObject "Billing" at the next frame, and
// it answers unpaid: nothing is owned and a purchase fails. Only a test's own call may set
// storeAvailable to false, or purchasesAccepted to true.
using UnityEngine;

namespace com.zenrodex.billing
{
	public class Billing
	{
		/// <summary>Whether the store's service answers at all.</summary>
		public static bool storeAvailable = true;
		/// <summary>Whether the store accepts a purchase; false unless a test sets it.</summary>
		public static bool purchasesAccepted;
		static bool mNoAdComprado;
		int mEstadoCompra;

		internal static void Reiniciar()
		{
			storeAvailable = true;
			purchasesAccepted = false;
			mNoAdComprado = false;
		}

		static void Responder(string metodo, string mensaje) { Engine.EnviarMensaje("Billing", metodo, mensaje); }

		public void prepararBilling()
		{
			if (storeAvailable) Responder("BillingReady", "Billing service ready");
			else Responder("BillingError", "Billing service unavailable");
		}

		public void leerInventario()
		{
			if (storeAvailable) Responder("InventarioReady", mNoAdComprado ? "noad" : string.Empty);
			else Responder("InventarioError", "Inventory unavailable");
		}

		public bool libreAD() { return mNoAdComprado; }

		public void comprarNoAd()
		{
			if (storeAvailable && purchasesAccepted)
			{
				mNoAdComprado = true;
				mEstadoCompra = 1;
				Responder("PurchaseOK", "noad");
			}
			else
			{
				mEstadoCompra = -1;
				Responder("PurchaseError", "Purchase refused");
			}
		}

		/// <summary>1 bought, -1 failed or cancelled, 0 none yet.</summary>
		public int estadoCompraNoAD() { return mEstadoCompra; }

		public void consumirAD() { mNoAdComprado = false; }

		public void destruirBilling() { Engine.Evento("billing closed"); }
	}
}
