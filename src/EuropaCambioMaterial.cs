using UnityEngine;

public class EuropaCambioMaterial : MonoBehaviour {
	
	
	public Material materialLow;
	// Use this for initialization
	void Start () {
		// Quality levels below 2 get materialLow; higher levels keep the assigned material.
		if ( DetailManager.Instance.GetQuality() < 2 ) {
			renderer.material = materialLow;	
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
