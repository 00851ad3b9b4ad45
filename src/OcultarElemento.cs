using UnityEngine;

public class OcultarElemento : MonoBehaviour {

	public int nivelDetalle; //0, 1, 2 (low, medium, high)

	public OcultarElemento(){

	}

	void Awake(){
		// The object stays visible only when its level matches the current quality exactly.
		if (DetailManager.Instance.GetQuality() != nivelDetalle){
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
