using UnityEngine;

public class SimularMar : OcultarElemento
{
	public float velocidadMarX;
	public float velocidadMarY;
	
	// Use this for initialization
	private void Start ()
	{
	
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// Offset grows with elapsed time, so the texture scrolls at a constant rate set by both
		// speeds.
		renderer.material.SetTextureOffset ("_MainTex", new Vector2(velocidadMarX, velocidadMarY) * Time.time);
	}
}
