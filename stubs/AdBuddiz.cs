// Stand-in for the AdBuddiz SDK's Unity binding, which shows full-screen ads. No ad network is
// here: each ad that would show is reported to the start, unless ads were turned off.
using UnityEngine;

public static class AdBuddizBinding
{
	public static bool adsEnabled { get; private set; } = true;
	public static int adsShown { get; private set; }

	internal static void Reiniciar()
	{
		adsEnabled = true;
		adsShown = 0;
	}

	public static void showAd()
	{
		if (!adsEnabled) return;
		adsShown++;
		Engine.Evento("ad shown");
	}

	public static void mostrarAds(bool mostrar) { adsEnabled = mostrar; }
}
