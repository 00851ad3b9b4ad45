/*
 * Steers a computer ship around the circuit. Each mover call aims at the next gate's centre
 * shifted sideways by errorObjetivo, and chooses a turn rate from the angle to it. When its
 * heading already passes close to that point, it lines up with the following gate and tries the
 * booster. A ship reported through avisoColision overrides the steering for one frame. The ship
 * brakes when the needed turn rate exceeds its maximum or when reducir predicts it cannot make the
 * next corner. A new random offset is drawn at each crossing, and a child mesh is banked toward
 * the turn.
 */
using UnityEngine;

public class NaveMaquina : Nave {
	

	

	private float[] spline_t;
	private Vector2[] spline_y;
	private float[] spline_h;
	private Vector2[] spline_z;

	private const int num_puntos_spline = 3;

	public int num_waypoint;

	private bool posicionInicial;

	private GameObject naveColisiones;
	public float tiempoColision;
	public float distanciaColision;
	public float anguloInclinacion;

	protected float errorObjetivo = 0f;
	
	public NaveMaquina(){

	}

	void Start() {
	}
	
	void Update() {
		
	}

  public virtual void inicializarNave(int num_vueltas, int id, RaceManager manager){
    // The base defaults are used, 8 waypoints and no atmosphere, and then the collision-avoidance
    // state is cleared.
    base.inicializarNave(num_vueltas, id, manager);
    naveColisiones = null;
    tiempoColision = 10000f;
	distanciaColision = 10000f;
	anguloInclinacion = 0f;
	errorObjetivo = 0f;
  }

	private bool cruzoPlano(Plane plano, Vector3 posAnt, Vector3 posAct){
		return !(plano.GetSide(posAnt) && plano.GetSide(posAct));
	}

	public override void mover(){
		base.mover();

		int indice_waypoint = 0;
		// Same gate selection as comprobarWaypoint: 0 at the start and after the last gate.
		if (ultimo_wp < 0){
			indice_waypoint = 0;
		}
		else {
			indice_waypoint = ultimo_wp + 1;
		}
		if (indice_waypoint > num_waypoints){
			indice_waypoint = 0;
		}

    Vector3 hacia_adelante = transform.TransformDirection(new Vector3(-1.0f, 0.0f, 0.0f));
    Vector3 velocidad = rigidbody.velocity;

    GameObject waypoint = raceManager.getWaypoint(indice_waypoint);
    // The ship aims at the gate's point errorObjetivo metres across its centre.
    Vector3 posicionObjetivo = waypoint.transform.position + waypoint.transform.TransformDirection(new Vector3(1f, 0f, 0f) * errorObjetivo);
		Debug.DrawLine (waypoint.transform.position, posicionObjetivo, Color.black);
    Vector3 normalObjetivo = waypoint.transform.TransformDirection(new Vector3(0.0f, -1f, 0.0f));

    
    Plane plano = new Plane(normalObjetivo, posicionObjetivo);
		/*pintar normal*/
		Debug.DrawLine(transform.position, posicionObjetivo, Color.white);
		Debug.DrawLine(posicionObjetivo, posicionObjetivo + 30f*normalObjetivo, Color.green);
		/*fin pintar */
    Vector3 camino = posicionObjetivo - transform.position;

    float signo_velocidad = Vector3.Dot(hacia_adelante, camino.normalized);
    float signo_aceleracion = 1.0f;
		float velocidad_giro = 0f;

    /*primer caso simple el wp esta en la cara de delante*/
    bool plano_delante = true;
		Ray rayo = new Ray (transform.position, hacia_adelante);
		float distancia = 0f;
		if (plano.Raycast (rayo, out distancia)) {
			// Stays true when the nose ray misses the gate plane or hits it 18 m or more from the
			// aim point; only a heading already within 18 m of it turns this false.
			plano_delante = ((rayo.GetPoint (distancia) - posicionObjetivo).sqrMagnitude >= 18f * 18f);
		}
		/*pintar rayo */
		Debug.DrawLine (transform.position, rayo.GetPoint (distancia), Color.blue);
		/*fin pintar*/
		float correccion_velocidad = 0f;
    Vector3 proyeccion = Vector3.Project(velocidad, camino);
    float distancia_restante = camino.magnitude;
    float magnitud_proyeccion = proyeccion.magnitude;
    if (magnitud_proyeccion != 0f){
      // Estimated seconds to reach the aim point at the current closing speed; it stays 0 when not
      // closing.
      correccion_velocidad = distancia_restante/proyeccion.magnitude;
    }
    float angulo = Vector3.Angle(hacia_adelante, camino);
    
    if (plano_delante){
		Vector3 normal = Vector3.Cross(hacia_adelante, camino);
		float signo_giro = -1.0f;
		if (normal.y > 0f){
			signo_giro = 1.0f;
		}
		// The turn rate in degrees per second equals the angle off target, so larger errors are
		// corrected faster.
		velocidad_giro = signo_giro * angulo;
      
    }
    else {
		// Far away and well off target, the ship keeps steering at the aim point.
		if(distancia_restante > 100f && angulo > 20f){
			Vector3 normal = Vector3.Cross(hacia_adelante, camino);
			float signo_giro = -1.0f;
			if (normal.y > 0f){
				signo_giro = 1.0f;
			}
			velocidad_giro = signo_giro * angulo;
		}
		else{
	      /* voy a mirar para adentro pq el wp está demasiado lejos */
	      /* obtener el siguiente wp */
	      int indice_waypoint2 = indice_waypoint + 1;
	      if (indice_waypoint2 > num_waypoints){
	        indice_waypoint2 = 0;
	      }
	      GameObject waypoint2 = raceManager.getWaypoint(indice_waypoint2);
	      Vector3 posicionObjetivo2 = waypoint2.transform.position;
	      Vector3 direccion = posicionObjetivo2 - waypoint.transform.position;
		  // Otherwise the ship aligns with the line from this gate to the next one, preparing the
		  // following corner.
		  angulo = Vector3.Angle(hacia_adelante, direccion);
	      Vector3 normal = Vector3.Cross(hacia_adelante, direccion);
	      float signo_giro = -1f;
	      if (normal.y > 0f){
	        signo_giro = 1f;
	      }
	      velocidad_giro = signo_giro * angulo;
	    }

	    // Fires only if fully charged; otherwise it has no effect.
	    usarBooster();

    }
     

    
	float correccion_evitar_colision = evitarColision(waypoint);
    if (Mathf.Abs(correccion_evitar_colision) > 0f){
		velocidad_giro = correccion_evitar_colision;
    }
    // Example: 60° to turn over 2 s needs 30°/s. With a maximum of 25°/s, the ship brakes and
    // turns at 25°/s in the same direction.
    if (correccion_velocidad > 0f && Mathf.Abs(velocidad_giro/correccion_velocidad) > getVelocidadGiro()){
    	signo_aceleracion = -1.0f;

    	velocidad_giro = getVelocidadGiro() *  (velocidad_giro/Mathf.Abs( velocidad_giro));
    }
    
    // A predicted missed corner forces braking even when the checks above allowed thrust.
    signo_aceleracion = reducir(hacia_adelante, indice_waypoint, distancia_restante) ? -1.0f : signo_aceleracion;
    
    giro_nave = Vector3.up * velocidad_giro;
    
    acelerar(Time.deltaTime, signo_aceleracion);
    /* al pasar el waypoint, nuevo error de objetivo */
    if (comprobarWaypoint()){
		errorObjetivo = Random.Range(0f, 18f);
    }

    /* girar la nave para darle mas realismo */
    float anguloInclinacionObjetivo = Mathf.Clamp(velocidad_giro, -45f, 45f);
    float transicion = anguloInclinacionObjetivo - anguloInclinacion;
    if (Mathf.Abs(transicion) > 0.1){
      // The bank moves toward the clamped turn rate at 45°/s and stops within 0.1°, so it eases in
      // rather than snapping.
      anguloInclinacion += (transicion > 0f ? 1f : -1f)*45f*Time.deltaTime;
    }
    // 270° is the mesh's base orientation about X; the bank is added on top.
    transform.Find("spaceship" + idNave).localRotation = Quaternion.Euler(270f + anguloInclinacion, 0, 0);

	}

	public void avisoColision(GameObject nave, float tiempo){
	naveColisiones = nave;
		tiempoColision = Mathf.Abs(tiempo);
		// Only the ship reference is read by evitarColision; time and distance are kept in public
		// fields.
		distanciaColision = (nave.transform.position - transform.position).sqrMagnitude;

	}

	private float evitarColision(GameObject waypoint){
		float correccion_evitar_colision = 0f;
    	if(naveColisiones) {
      		Vector3 posicionNave = naveColisiones.transform.position - transform.position;

		Vector3 haciaAdelante = transform.TransformDirection(-Vector3.right);
		// Only a ship ahead of the nose triggers avoidance.
		if (Vector3.Dot(haciaAdelante, posicionNave) >= 0){
			Vector3 posD = waypoint.transform.TransformPoint(new Vector3(19.5f, 0f, 0f));//posD
			Vector3 posI = waypoint.transform.TransformPoint(new Vector3(-19.5f, 0f, 0f));//posI
	
      
			Vector3 posW = posD;
			Vector3 distI = posI - naveColisiones.transform.position;
			Vector3 distD = posD - naveColisiones.transform.position;
			// The ship aims at the gate edge 19.5 m from centre that is farther from the other
			// ship.
			if(distI.sqrMagnitude > distD.sqrMagnitude){
		 		posW = posI;
			}
			Vector3 caminoObj = posW - transform.position;//path
	
			float anguloObj = Vector3.Angle(haciaAdelante, caminoObj);//angle
	
			Vector3 normalObj = Vector3.Cross(haciaAdelante, caminoObj);//normal
			float signoAngObj = -1f;
			if (normalObj.y > 0f){
				signoAngObj = 1f;
			}
	
			// The signed angle works as a turn rate, like the steering in mover.
			correccion_evitar_colision =  anguloObj * signoAngObj;
			Debug.DrawLine(transform.position, posW, Color.green);
			}
		}
    	// The warning is consumed, so it affects a single frame unless reported again.
    	naveColisiones = null;    

    return correccion_evitar_colision;
	}

	private bool reducir(Vector3 direccionMovimiento, int waypointObjetivo, float distanciaObjetivo){
		GameObject wpObjetivo = raceManager.getWaypoint(waypointObjetivo);
		Vector3 posWObj = wpObjetivo.transform.position;
    Vector3 caminoObj =  posWObj - transform.position;

    	// The check applies only within 100 m of the target gate's centre.
    	if(caminoObj.sqrMagnitude < 100f*100f){
			int indice_waypoint2 = waypointObjetivo + 1;
	      	if (indice_waypoint2 > num_waypoints){
	        	indice_waypoint2 = 0;
	      	}
			GameObject waypoint2 = raceManager.getWaypoint(indice_waypoint2);
			Vector3 alcance =  rigidbody.velocity;//alcance
			float distAlcance = alcance.magnitude;
			float tiempoGiro = 0;
			if (distAlcance != 0){
				// Seconds until the next gate: the gate-to-gate distance plus the remaining
				// distance, divided by current speed.
				tiempoGiro = ((waypoint2.transform.position - posWObj).magnitude + distanciaObjetivo)/distAlcance;
				Vector3 normal =  waypoint2.transform.TransformDirection(new Vector3(0.0f, -1f, 0.0f));
				// Brakes if the heading is further from the next gate's normal than the maximum
				// turn rate can cover in that time. Example: 30°/s over 4 s covers 120°, so an
				// angle of 130° brakes.
				if (Vector3.Angle(direccionMovimiento, normal) >= getVelocidadGiro()*tiempoGiro){
					return true;
		
				}	
			}
		}
    	return false;
	}
}
