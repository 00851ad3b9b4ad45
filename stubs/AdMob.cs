// Stand-in for the Java plug-in com.zenrodex.admob.AdMob, which shows and hides the AdMob banner
// on the phone. No ad network is here: the banner's state is kept for the start to show.
using UnityEngine;

namespace com.zenrodex.admob
{
	public class AdMob
	{
		public static bool bannerVisible { get; private set; }

		internal static void Reiniciar() { bannerVisible = false; }

		public void showBanner()
		{
			if (!bannerVisible) Engine.Evento("banner shown");
			bannerVisible = true;
		}

		public void hideBanner()
		{
			if (bannerVisible) Engine.Evento("banner hidden");
			bannerVisible = false;
		}
	}
}
