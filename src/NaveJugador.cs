/*
 * Drives the player's ship from device tilt. Start reads the vibration, filter and sensitivity
 * settings from PlayerPrefs. Each mover call advances the booster, smooths the accelerometer, maps
 * its tilt to a turn rate and a visual roll, and checks for a gate crossing. On a crossing it
 * paints the gate just passed red and the next one green. Collisions play a sound whose volume
 * follows impact speed and optionally vibrate the device.
 */
using UnityEngine;

public class NaveJugador : Nave {

	public float anguloGiro;
	/// <summary>Upgrade levels that the computer ships draw from; also the highest level a setter accepts.</summary>
	public const int num_niveles = max_nivel_aceleracion;

	public NaveJugador (){

	}

	void Start(){
		mAcelerometroFiltrado = Input.acceleration;
		
		
		mVibrar = PlayerPrefs.GetInt("Vibrate", 0) > 0;
		mSensibilidadFiltrado = PlayerPrefs.GetFloat("Filter", 1);
		mSensibilidadGiro = PlayerPrefs.GetFloat("Sensitivity", 1);
	}

	private Vector3 mAcelerometroFiltrado;
    private bool mVibrar;
    private float mSensibilidadFiltrado = 1;
    private float mSensibilidadGiro = 1;

	void Update(){

	}

	public override void mover () {

		base.mover ();

		// A factor of 1 (the default) uses the raw reading; smaller values smooth it over frames.
		mAcelerometroFiltrado = Vector3.Lerp(mAcelerometroFiltrado, Input.acceleration, mSensibilidadFiltrado);
		
		float angulo = Vector3.Angle (mAcelerometroFiltrado, Vector3.left);
		// 90° means the device is level. Example: an angle of 112.5 at sensitivity 1 gives 22.5,
		// half the ±45 range.
		float anguloGiroNave = Mathf.Clamp((angulo - 90) * mSensibilidadGiro , -45.0f, 45.0f);
		transform.Find("ElementosMoviles").localRotation = Quaternion.Euler (anguloGiroNave, 0, 0);



		// Turn rate scales linearly with tilt, so a tilt of 22.5 turns at half the upgraded
		// maximum rate.
		float velocidad_giro = getVelocidadGiro()*anguloGiroNave/45f;
		giro_nave = Vector3.up * velocidad_giro;

		anguloGiro = angulo;

        if (comprobarWaypoint())
        {
            Transform mesh = raceManager.getWaypoint(ultimo_wp).transform.Find("WPMesh" + ultimo_wp);
            mesh.renderer.materials[1].color = Color.red;
            mesh.renderer.materials[1].SetColor("_Emission", Color.red);
            int wp = ultimo_wp + 1;
            // The next gate wraps to 0 after the last one, as in comprobarWaypoint.
            if (wp > num_waypoints) wp = 0;
            mesh = raceManager.getWaypoint(wp).transform.Find("WPMesh" + wp);
            mesh.renderer.materials[1].color = Color.green;
            mesh.renderer.materials[1].SetColor("_Emission", Color.green);
        }

	}
	
	protected override void OnCollisionEnter(Collision collision) {
		base.OnCollisionEnter(collision);
		float relativeVelocitySqrMagnitude = collision.relativeVelocity.sqrMagnitude;
		// Squared speeds are clamped to 25 to 2500 (5 to 50 m/s) and mapped linearly onto volume
		// 0.2 to 1.2. Example: 30 m/s gives 900, and 0.2 + 900/2500 = 0.56.
		float clampedVelocity = Mathf.Clamp (relativeVelocitySqrMagnitude, 25, 2500);
		float mappedVolume = Mathf.Lerp (0.2f, 1.2f, clampedVelocity/2500);

        raceManager.reproducirColision(mappedVolume);

        if (mVibrar)
        {
            Handheld.Vibrate();
        }
	

	}
}
