// Stand-in for the Giftiz SDK's Unity binding (a rewards wall reached by a button on the main
// menu). No Giftiz service is here: the button's state and the wall's openings are kept for the
// start to show. A completed mission puts a badge on the button; opening the wall clears it.
using UnityEngine;

public static class GiftizBinding
{
	public enum GiftizButtonState { GIFTIZ_BUTTON_INVISIBLE, GIFTIZ_BUTTON_NAKED, GIFTIZ_BUTTON_BADGE, GIFTIZ_BUTTON_WARNING }

	public static GiftizButtonState giftizButtonState { get; private set; }

	internal static void Reiniciar() { giftizButtonState = GiftizButtonState.GIFTIZ_BUTTON_NAKED; }

	static void Estado(GiftizButtonState estado)
	{
		if (estado != giftizButtonState) Engine.Evento("Giftiz button: " + estado);
		giftizButtonState = estado;
	}

	public static void buttonClicked()
	{
		Engine.Evento("Giftiz wall opened");
		Estado(GiftizButtonState.GIFTIZ_BUTTON_NAKED);
	}

	public static void missionComplete() { Estado(GiftizButtonState.GIFTIZ_BUTTON_BADGE); }

	public static void inAppPurchase(float amount) { Engine.Evento("Giftiz purchase reported: " + amount); }
}
