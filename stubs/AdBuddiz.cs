// Stand-in for the AdBuddiz SDK's Unity binding, which shows full-screen ads. No ad network is
// here: each ad that would show is reported to the start, unless ads were turned off.
using UnityEngine;

public static class AdBuddizBinding
{
	static bool mMostrar = true;

	internal static void Reiniciar() { mMostrar = true; }

	public static void showAd()
	{
		if (mMostrar) Engine.Evento("ad shown");
	}

	public static void mostrarAds(bool mostrar) { mMostrar = mostrar; }
}
