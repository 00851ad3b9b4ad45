/*
 * Holds the state and physics shared by all racing ships. Upgrade levels scale the ModeloNave's
 * base acceleration, top speed and turn rate, and a booster cycles between charging and a short
 * boost. Per-lap arrays record waypoint times, penalties and positions. Subclasses set giro_nave
 * and call acelerar from their mover override, which must call base.mover so the booster advances;
 * FixedUpdate then turns the rigidbody, cancels sideways drift and applies thrust and air drag.
 * comprobarWaypoint detects gate crossings, advances lap and waypoint through siguienteWP, records
 * statistics and notifies the RaceManager. inicializarNave must run first, since it allocates the
 * statistics arrays.
 */
using UnityEngine;

public abstract class Nave : MonoBehaviour
{ 
  //////////////////////////// private static
  private const float incremento_nivel_aceleracion = 0.1f;
  public const int max_nivel_aceleracion = 3;
  private const float incremento_nivel_giro = 0.1f;
  public const int max_nivel_giro = 3;
  private const float incremento_nivel_turbo = 0.02f;
  public const int max_nivel_turbo = 3;
  /// <summary>
  /// Booster factor, used twice: each level cuts the charge time by 15% of tiempo_carga_booster,
  /// and an active boost multiplies speed and acceleration by 1 + 0.15 × (level + 1).
  /// </summary>
  private const float incremento_nivel_booster = 0.15f;
  public const int max_nivel_booster = 2;
  public const float tiempo_carga_booster = 60.0f;
  public const float tiempo_uso_booster = 4.0f;
  private const float incremento_nivel_vampire = 0.15f;
  public const int max_nivel_vampire = 2;
  //////////////////////////// private

	/* nivel de mejora */
	protected ModeloNave modeloNave;
	protected int nivel_aceleracion;
	protected int nivel_giro;
	protected int nivel_turbo;
  protected int nivel_booster;
  /// <summary>
  /// Seconds of charge while signo_incremento_booster is +1 (counting up), or seconds of boost left
  /// while it is -1 (counting down).
  /// </summary>
  protected float tiempo_booster = 0f;
  protected float signo_incremento_booster = 1.0f;
  protected int nivel_vampire;
  /* valores actuales */
	protected float velocidad_actual = 0.0f;
	protected float aceleracion_actual = 0.0f;
	protected Vector3 giro_nave = Vector3.zero;
    /* tiempo restante de escudo */
    protected float tiempo_sin_control = 0f;
    public float tiempo_escudo = 0f;
    public GameObject objeto_escudo;
  /* vueltas extra */
  public int numero_vuelta = 1;
  /// <summary>
  /// -1 before the first gate is crossed; after that it stays between 0 and num_waypoints.
  /// </summary>
  public int ultimo_wp = -1;
  /* estadisticas */
  public float[] tiempo_vuelta;
  public float tiempo_final;
  public int total_vueltas;
  /// <summary>
  /// Indexed [lap - 1, waypoint]; holds tiempo_final at the moment of crossing, or -1 if that gate
  /// was not crossed in that lap.
  /// </summary>
  public float[,] pasos_waypoints;
  public bool[,] sanciones;
  public int[,] posiciones_wp;
  protected int idNave = 0;
  public RaceManager raceManager;
  /// <summary>
  /// Highest waypoint index, not the count: a lap has num_waypoints + 1 gates, so the per-lap
  /// arrays have that many columns.
  /// </summary>
  protected int num_waypoints = 8;
  /// <summary>
  /// Position at the previous comprobarWaypoint call; the crossing ray runs from here to the
  /// current position.
  /// </summary>
  private Vector3 posAnterior = Vector3.zero;
  protected bool carreraTerminada = false;
  protected float densidadAtmosferica = 0f;

  /* factor de variacion de los atributos, por si la carrera es de tipo destructiva y una nave te ataca, los motores reducen su potencia */
  protected float variacion_atributos = 1.0f;

  /////////////////////////////// publicos

  protected Nave(){
  }

    /*    MODELO   */
  public virtual void setModelo(ModeloNave modelo){
    modeloNave = modelo;
  }

  public virtual ModeloNave getModelo(){
    return modeloNave;
  }

    /* NICELES NAVE */

    /* ACELERACION */
	public virtual void setNivelAceleracion( int nivel ){
		// A level above the maximum is ignored and the current level is kept; the other level
		// setters follow the same rule.
		if (nivel > max_nivel_aceleracion){
			return;
		}
		nivel_aceleracion = nivel;
	}

	public virtual int getNivelAceleracion(){
		return nivel_aceleracion;
	}

    /* GIRO */
    public virtual void setNivelGiro( int nivel ){
		if (nivel > max_nivel_giro){
			return;
		}
		nivel_giro = nivel;
	}

	public virtual int getNivelGiro(){
		return nivel_giro;
	}

    /* TURBO */
	public virtual void setNivelTurbo( int nivel ){
		if (nivel > max_nivel_turbo){
			return;
		}
		nivel_turbo = nivel;
	}

	public virtual int getNivelTurbo(){
		return nivel_turbo;
	}

    /* BOOSTER */
    public virtual void setNivelBooster(int nivel){
        if (nivel > max_nivel_booster)
        {
            return;
        }
        nivel_booster = nivel;
    }

    public virtual int getNivelBooster(){
        return nivel_booster;
    }

    /* si el booster está cargado */
    public bool puedeUsarBooster()
    {
        // The charge counter only grows while not boosting, so this turns true once enough seconds
        // of charge have built up since the last boost ended.
        return tiempo_booster >= getTiempoCargaBooster();
    }

    /* tiempo que falta para poder usar el booster */
    public float getTiempoCargaBooster()
    {
        // Example: level 0 gives 60 s, and level 2 gives 60 − 2 × 0.15 × 60 = 42 s.
        return tiempo_carga_booster - (nivel_booster * incremento_nivel_booster * tiempo_carga_booster);
    }

    /* usar el booster */
    public void usarBooster()
    {
        if (puedeUsarBooster())
        {
            // Switching the sign makes actualizarBooster count the 4 s of boost down instead of
            // charge up.
            signo_incremento_booster = -1f;
            tiempo_booster = tiempo_uso_booster;
        }
    }

    public bool usandoBooster()
    {
        return signo_incremento_booster < 0f;
    }

    public float getTiempoBooster()
    {
        return tiempo_booster;
    }

    /* el valor actual del booster (en función del tiempo que le falta por descargarse y de si lo estamoa usando)*/
    public float valorBooster()
    {
        if (signo_incremento_booster < 0f && tiempo_booster > 0f)
        {
            // Example: level 0 gives 1.15, and level 2 gives 1 + 0.15 × 3 = 1.45.
            return 1f + incremento_nivel_booster * (getNivelBooster() + 1f);
        }
        else
        {
            return 1f;
        }
    }

    /* animacion poder booster */
    public void actualizarBooster()
    {
        // Once the boost runs out, the counter is reset to zero and starts charging again.
        if (tiempo_booster <= 0f)
        {
            signo_incremento_booster = 1f;
            tiempo_booster = 0f;
        }

        tiempo_booster = tiempo_booster + (signo_incremento_booster * Time.deltaTime);

    }

    /* VAMPIRE */
    public virtual void setNivelVampire(int nivel)
    {
        if (nivel > max_nivel_vampire)
        {
            return;
        }
        nivel_vampire = nivel;
    }

    public virtual int getNivelVampire()
    {
        return nivel_vampire;
    }


    /* NAVE */

    /* aceleracion m/s^2 base npv para cada nivel*/
	public virtual float getAceleracion(){
		// Example: a model acceleration of 10 at level 3, with a level-0 boost active and no
		// attack penalty, gives 10 × 1.3 × 1.15 × 1 = 14.95.
		return modeloNave.getAceleracion() * (1.0f + incremento_nivel_aceleracion*getNivelAceleracion()) * valorBooster() * getVariacionAtributos();
	}

	public virtual float getAerodinamica(){
		return modeloNave.getAerodinamica();
	}

    public virtual int getCostTurbo()
    {
        int nivel = getNivelTurbo();
        // -1 marks a maxed-out upgrade; otherwise the price grows linearly, e.g. level 1 costs 2 ×
        // 150 = 300.
        if (nivel == max_nivel_turbo) return -1;
        return (nivel + 1) * 150;
    }

    public virtual int getCostAceleracion()
    {
        int nivel = getNivelAceleracion();
        if (nivel == max_nivel_aceleracion) return -1;
        return (nivel + 1) * 110;
    }

    public virtual int getCostGiro()
    {
        int nivel = getNivelGiro();
        if (nivel == max_nivel_giro) return -1;
        return (nivel + 1) * 100;
    }

    public virtual int getCostBooster()
    {
        int nivel = getNivelBooster();
        if (nivel == max_nivel_booster) return -1;
        return (nivel + 1) * 50;
    }

    /* aceleracion km/h^2 */
    public virtual float getAceleracionKm(){
		return getAceleracion()*3.6f;
	}

    /* velocidad maxima m/s base npv para cada modelo*/
	public virtual float getMaxVelocidad(){
		return modeloNave.getMaxVelocidad()*(1.0f + incremento_nivel_turbo*getNivelTurbo()) * valorBooster() * getVariacionAtributos();
	}

    public virtual float getMaxVelocidadKmH(){
        return getMaxVelocidad()*3.6f;
    }

	public virtual float getVelocidadGiro(){
		return modeloNave.getVelocidadGiro()*(1.0f + incremento_nivel_giro*getNivelGiro());
	}

	public virtual float getVelocidadActual(){
		return velocidad_actual;
	}
  
    public virtual float getVelocidadReal(){
		return rigidbody.velocity.magnitude;
	}

	public virtual void acelerar(float tiempo, float signo=1.0f){
    
    // Above top speed, the requested sign is ignored. The velocity is taken into the ship's local
    // frame, where forward is -X. Moving forward gives -1 (brake), and moving backward gives +1,
    // so both push the speed back down.
    if (rigidbody.velocity.sqrMagnitude > getMaxVelocidad() * getMaxVelocidad()){
      // podemos cambiar el signo por -1 si nos queremos parar
      Vector3 direccion_frenado = new Vector3(-1.0f, 0.0f, 0.0f);
      Vector3 direccion_referencia = transform.InverseTransformDirection(rigidbody.velocity);
      if (Vector3.Dot(direccion_frenado, direccion_referencia) > 0){
        signo = -1.0f;
      }
      else {
        signo = 1.0f;
      }
    }
    else {
      // potenciamos la aceleracion, no podemos frenar
      if (signo < 0.0f){
        // Under the top speed, braking is made at least twice as strong as accelerating.
        signo = signo < -2.0f ? signo : -2.0f;
      }
    }
    // The result is only stored; FixedUpdate turns it into a force along local -X.
    aceleracion_actual = getAceleracion()*signo;
  }

  /* Estadisticas */

  public float getTiempoVuelta(int pNumVuelta){
    // Laps are numbered from 1.
    return tiempo_vuelta[pNumVuelta-1];
  }

  public float getTiempoVuelta(){
    return getTiempoVuelta(numero_vuelta);
  }

  public float getTiempoFinal(){
    return tiempo_final;
  }

  public int getNumeroVuelta(){
    return numero_vuelta;
  }

  public int getUltimoWP(){
    return ultimo_wp;
  }

  /* CARRERA */

  public void setVariacionAtributos(float indice){
    variacion_atributos = indice;
  }

  public float getVariacionAtributos(){
    return variacion_atributos;
  }

  public virtual void inicializarNave(int num_vueltas, int id, RaceManager manager, int total_waypoints=8, float densidad=0.0f){
    num_waypoints = total_waypoints;
    tiempo_vuelta = new float[num_vueltas];
    // One column per gate, indices 0 to num_waypoints; -1 marks a gate not yet crossed.
    pasos_waypoints = new float[num_vueltas, num_waypoints+1];
    sanciones = new bool[num_vueltas, (num_waypoints+1)];
    posiciones_wp = new int[num_vueltas, num_waypoints+1];

    for(int i=0; i<num_vueltas; ++i){
      tiempo_vuelta[i] = 0.0f;
      for(int j=0; j<num_waypoints+1; ++j){
        pasos_waypoints[i,j] = -1.0f;
        sanciones[i,j] = false;
        posiciones_wp[i,j] = 0;
      }
    }

    tiempo_final = 0.0f;
    numero_vuelta = 1;
    ultimo_wp = -1;
    total_vueltas = num_vueltas;
    variacion_atributos = 1.0f;
    if(objeto_escudo != null){
      // The shield is hidden at the start of every race.
      objeto_escudo.renderer.enabled = false;
    }

    giro_nave = Vector3.zero;
    aceleracion_actual = 0.0f;
    posAnterior = transform.position;
    idNave = id;
    raceManager = manager;
    carreraTerminada = false;
    densidadAtmosferica = densidad;
    // Starting the counter at the base charge time means the booster is ready from the start at
    // every level, since the charge time never exceeds 60 s.
    tiempo_booster = tiempo_carga_booster;
    signo_incremento_booster = 1f;
    tiempo_sin_control = 0f;

  }

  public float getTiempoWP(int vuelta, int wp){
    // Laps outside 1 to total_vueltas yield -1, like an uncrossed gate.
    if (vuelta <= 0) return -1.0f;
    if (vuelta > total_vueltas) return -1.0f;
    return pasos_waypoints[vuelta-1, wp];
  }

  public void siguienteWP(){
    // Waypoints run from -1 through 0 to num_waypoints, and the next crossing wraps to 0 and
    // starts a new lap. With 8, the first lap covers gates 0 to 8, and the ninth crossing starts
    // lap 2 at gate 0.
    if (ultimo_wp == num_waypoints){
      numero_vuelta ++;
      ultimo_wp = 0;
    }
    else {
      ultimo_wp ++;
    }
    // The race ends on the crossing that would start lap total_vueltas + 1.
    if (numero_vuelta > total_vueltas){
      carreraTerminada = true;
    }
  }

    /* ACTUALIZA LAS ESTADISTICAS SI ESTA A TIEMPO */
  public virtual void actualizarTiempos(){
    // Time stops accumulating once the lap count passes total_vueltas.
    if (numero_vuelta <= total_vueltas){
      tiempo_vuelta[numero_vuelta-1] += Time.deltaTime;
      tiempo_final += Time.deltaTime;
    }
  }

    /* RELACIONADO CON LAS SANCIONES */
    /* modifica el waypoint que el jugador ha pasado, para reordenar a los que están detrás */
  public virtual void setPosicionWP(int pNumVuelta, int pNumWaypoint, int pPosicion){
    // Positions reported for laps past the end of the race are dropped.
    if (pNumVuelta <= total_vueltas){
      posiciones_wp[pNumVuelta-1, pNumWaypoint] = pPosicion;
    }
  }

  public virtual int getPosicionWP(int pNumVuelta, int pNumWaypoint){
    return posiciones_wp[pNumVuelta-1, pNumWaypoint];
  }

  public virtual bool getSancionWP(int pNumVuelta, int pNumWaypoint){
    
    return sanciones[pNumVuelta-1, pNumWaypoint];
  }


    /* calcula si la vuelta ha sido perfecta o no */
    public virtual bool vueltaPerfecta(int pNumVuelta)
    {
        bool perfecta = true;

        for (int i = 0; i < num_waypoints + 1; i++)
        {
            // A lap is perfect only if every gate was crossed in first place and without penalty;
            // the loop returns at the first failure.
            perfecta = perfecta && (getPosicionWP(pNumVuelta, i) == 1);
            perfecta = perfecta && (!getSancionWP(pNumVuelta, i));
            if (!perfecta) return perfecta;
        }

        return perfecta;
    }

    
    /* calcula el numero de sanciones en una vuelta */
    public virtual int sancionesVuelta(int pNumVuelta)
    {

        int sanciones = 0;

        for (int i = 0; i < num_waypoints + 1; i++)
        {
            if (getSancionWP(pNumVuelta, i))
            {
                sanciones++;
            }
        }

        return sanciones;
    }

    public bool finCarrera(){
    return carreraTerminada;
  }

  public virtual void mover(){
        /* animacion poder booster */
        actualizarBooster();
    
  }

  public virtual void moverPosFinal(Vector3 posFinal){

    Vector3 hacia_adelante = transform.TransformDirection(new Vector3(-1.0f, 0.0f, 0.0f));
    Vector3 velocidad = rigidbody.velocity;
    // The target height is fixed at 20 regardless of posFinal.y.
    Vector3 posFinalAux = new Vector3(posFinal.x, 20f, posFinal.z); // posFinal respecto a esta nave
    Vector3 camino = posFinalAux - transform.position;

    float signo_velocidad = Vector3.Dot(hacia_adelante, camino.normalized);
    // The strong default braking (kept at -6 under top speed by acelerar) stops the ship at the
    // target. A ship moving backwards instead gets +1.
    float signo_aceleracion = -6.0f;
    
    if (Vector3.Dot(velocidad, hacia_adelante) < 0){
      signo_aceleracion = 1.0f;
    }
    float velocidad_giro = 0f;
    
    bool giroBrusco = true;
    if(giroBrusco){
      float angulo = Vector3.Angle(hacia_adelante, camino);
      Vector3 normal = Vector3.Cross(hacia_adelante, camino);
      float signo_giro = -1.0f;
      if (normal.y > 0f){
        signo_giro = 1.0f;
      }
      /* correcion por si mira para otro lado */
      float factor_tiempo = 1.0f;
      if (signo_velocidad <= 0)
      {
	  	    // If the target lies behind or beside the nose, the ship turns at full rate toward it;
	  	    // the cross product's y sign picks left or right.
	  	    velocidad_giro = signo_giro * getVelocidadGiro();
          
      }
      else {
        float distancia_restante = camino.magnitude;
        Vector3 proyeccion = Vector3.Project(velocidad, camino);
        // When the velocity is mostly sideways to the path, the arrival time cannot be trusted, so
        // the ship turns at full rate.
        if (proyeccion.sqrMagnitude < (velocidad - proyeccion).sqrMagnitude){
          velocidad_giro = signo_giro * getVelocidadGiro();
        }
        else {
          // Otherwise the turn is spread over the time to arrive. Example: 30° off, 100 m away and
          // closing at 50 m/s gives 2 s, so the ship turns at 15°/s.
          factor_tiempo = distancia_restante/proyeccion.magnitude;
          velocidad_giro = signo_giro*angulo/factor_tiempo;
        }
      }
    }
    
    /* final */
    giro_nave = Vector3.up * velocidad_giro;
    
    acelerar(Time.deltaTime, signo_aceleracion);

	}

    /* método de movimiento genérico para todas las naves */
	public virtual void FixedUpdate(){
    // giro_nave is in degrees per second around the up axis.
    Quaternion incremento = Quaternion.Euler(giro_nave*Time.deltaTime);
		rigidbody.MoveRotation(rigidbody.rotation*incremento);
    
    /* componente lateral */
    Vector3 velocidad_relativa = transform.InverseTransformDirection(rigidbody.velocity);
    
    /* para naves y obstáculos */
    if (tiempo_sin_control <= 0f)
    {
        /* para naves */
        Vector3 eje = new Vector3(0f, 0f, 1f);
        Vector3 componente_lateral = Vector3.Project(velocidad_relativa, eje);
        // An impulse of -lateral × mass removes all sideways (local Z) velocity in one step, so
        // ships do not drift. This is skipped during the loss-of-control window after a collision.
        rigidbody.AddRelativeForce(-componente_lateral * rigidbody.mass, ForceMode.Impulse);
    
    
    }
    else
    {
        // The window set by OnCollisionEnter runs down in physics time.
        tiempo_sin_control -= Time.deltaTime;
    }

    
    /* aceleramos la nave */
    Vector3 acel = -Vector3.right * aceleracion_actual * rigidbody.mass;
    
    // The force is mass × aceleracion_actual, so the resulting acceleration equals
    // aceleracion_actual.
    rigidbody.AddRelativeForce (acel);

    /* para aproximar el rozamiento con el aire */
    if (densidadAtmosferica > 0.0f)
		{
			// Atmosphere lowers the effective top speed. Example: density 0.5 with aerodinamica
			// 0.2 gives 90% of getMaxVelocidad.
			float velocidad_maxima = getMaxVelocidad()*(1f - densidadAtmosferica*modeloNave.getAerodinamica());
			// Drag grows with the square of speed and equals full-throttle thrust at
			// velocidad_maxima, which makes that the terminal speed.
			rigidbody.AddRelativeForce(-velocidad_relativa.normalized* rigidbody.mass*getAceleracion()*velocidad_relativa.sqrMagnitude/(velocidad_maxima*velocidad_maxima));
		}

    }


    protected virtual void OnCollisionEnter(Collision collision) {
      // For 0.3 s, FixedUpdate stops cancelling sideways velocity, so the impact can push the ship
      // aside.
      tiempo_sin_control = 0.3f;
    }

    /* COMPROBACIONES */

    /* FUNCIONES DE MANEJO DE WP */
    
    public virtual bool comprobarWaypoint(){
      
      /*encontrar propuesta*/
      int wp = ultimo_wp+1;
      // The expected gate is 0 before the first crossing and after the last gate of a lap.
      if(ultimo_wp < 0 || ultimo_wp == num_waypoints) wp = 0;
    
      GameObject waypoint = raceManager.getWaypoint(wp);
      Vector3 posicionW = waypoint.transform.position;
      // The gate's local -Y axis in world space is the plane normal. The ship counts as through
      // once it is on that side.
      Vector3 normal = waypoint.transform.TransformPoint(new Vector3(0.0f, -1f, 0.0f)) - posicionW;
    
      Plane plano = new Plane(normal, posicionW);
    
      if (plano.GetSide(transform.position)){
        //encontrar punto de intersecion con el plano
        Ray rayo = new Ray(posAnterior, (transform.position - posAnterior).normalized);
        float distancia = 0;
        bool sancion = false;
        if (plano.Raycast(rayo, out distancia ) ) {
          // Crossing the plane 40 m or more from the gate centre is recorded as a penalty.
          if((rayo.GetPoint(distancia) - posicionW).sqrMagnitude >= 40f*40f){
            sancion = true;
          }
        }
        // The lap and waypoint are advanced first, so the records below are written at the newly
        // reached [lap, gate].
        siguienteWP();
        // On the crossing that ends the race, nothing is recorded, because the lap index would be
        // past the arrays.
        if(!finCarrera()){
		  sanciones[numero_vuelta-1, ultimo_wp] = sancion;
		  pasos_waypoints[numero_vuelta-1, ultimo_wp] = tiempo_final;
		  if (raceManager){
		    raceManager.cruzoWP(idNave, sancion, tiempo_final, ultimo_wp, numero_vuelta);
		  }
        }

        
        posAnterior = transform.position;
        return true;
      }
      // posAnterior is updated on every call, so the ray spans one call's movement.
      posAnterior = transform.position;
      return false;
    }

    public virtual void copiar(Nave nave){
      // Values go through the setters, so their caps still apply; race state and statistics are
      // not copied.
      setModelo(nave.getModelo());
      setNivelAceleracion(nave.getNivelAceleracion());
      setNivelGiro(nave.getNivelGiro());
      setNivelTurbo(nave.getNivelTurbo());
      this.setNivelBooster(nave.getNivelBooster());
      setNivelVampire(nave.getNivelVampire());
    }

    public virtual void simularTiempoFinal(){
      //Asumimos que la ultima vuelta ha sido igual que la penultima
      Debug.Log("Tiempo actual: " + this.tiempo_final);
      // The current time is divided by (lap - 1) × (gates per lap) + last waypoint. Example: 8
      // waypoints, lap 2, waypoint 4 gives 9 + 4 = 13.
      float tiempoMedio = tiempo_final / ((numero_vuelta-1)*(num_waypoints+1) + ultimo_wp);

      Debug.Log("Tiempo medio: " + tiempoMedio);
      Debug.Log("Num vuelta: " + numero_vuelta);
      Debug.Log("Num wp: " + ultimo_wp);
      

      // Continuing that example with 3 laps, (9 - 4) + (3 - 2) × 9 = 14 average intervals are
      // added.
      tiempo_final += tiempoMedio * ((num_waypoints + 1 - ultimo_wp) + ((total_vueltas - numero_vuelta)*(num_waypoints + 1))); // el sumatorio de las n-m ultimas vueltas

      /* definitivo */
      carreraTerminada = true;
      Debug.Log(tiempo_final);
    }
}
