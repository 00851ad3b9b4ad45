using UnityEngine;

public class OcultarElemento : MonoBehaviour {

	public int nivelDetalle; //0, 1, 2 (low, medium, high)

	public OcultarElemento(){

	}

	void Awake(){
		// The object is hidden when its level is above the current quality.
		if (nivelDetalle > DetailManager.Instance.GetQuality()){
			renderer.enabled = false;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
