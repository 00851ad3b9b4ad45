// Stand-in for Unity's player loop, for the start (example/) and the tests to drive: scenes are
// built by the start's builder; each frame runs at a fixed time step: plug-in messages, Start before
// a script's first frame, FixedUpdate and the physics step, Update, OnGUI, then a pending scene
// load. Message methods are found as Unity finds them, private and inherited ones too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		public const float step = 0.02f;

		/// <summary>Builds the objects of the scene of that name; the start sets it.</summary>
		public static Action<string> sceneBuilder;
		public static string scene { get; private set; }
		/// <summary>True once the game called Application.Quit.</summary>
		public static bool terminado;

		internal static readonly List<GameObject> vivos = new List<GameObject>();
		internal static readonly HashSet<GameObject> persistentes = new HashSet<GameObject>();
		internal static readonly List<GUIDrawn> dibujado = new List<GUIDrawn>();
		static readonly List<string> mEventos = new List<string>();
		static readonly List<Action> mMensajes = new List<Action>();
		static readonly HashSet<(Collider, Collider)> mContactos = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> mMetodos = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<string, Type> mTipos = new Dictionary<string, Type>();
		static List<MonoBehaviour> mPorDespertar;

		internal static string escenaPendiente;
		internal static Vector2? clic;
		static Vector2? mClicPendiente;
		internal static KeyCode tecla;
		static KeyCode mTeclaPendiente;
		internal static Vector3 aceleracion;
		internal static Touch[] toques = new Touch[0];

		/// <summary>What the last frame drew.</summary>
		public static IReadOnlyList<GUIDrawn> drawn { get { return dibujado; } }

		/// <summary>Everything ends; PlayerPrefs are kept in that file, or in memory when null.</summary>
		public static void Reset(string prefsFile = null)
		{
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			foreach (GameObject go in vivos.ToArray())
				Destruir(go);
			persistentes.Clear();
			dibujado.Clear();
			mEventos.Clear();
			mMensajes.Clear();
			mContactos.Clear();
			escenaPendiente = null;
			scene = null;
			terminado = false;
			clic = mClicPendiente = null;
			tecla = mTeclaPendiente = KeyCode.None;
			aceleracion = new Vector3(0f, 0f, -1f);
			toques = new Touch[0];
			Time.time = 0f;
			Time.deltaTime = step;
			PlayerPrefs.Usar(prefsFile);
			com.zenrodex.admob.AdMob.Reiniciar();
			com.zenrodex.billing.Billing.Reiniciar();
			GiftizBinding.Reiniciar();
			AdBuddizBinding.Reiniciar();
		}

		/// <summary>Loads a scene at once: what isn't kept with DontDestroyOnLoad goes.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in vivos.ToArray())
				if (!persistentes.Contains(go.transform.raiz.gameObject))
					Destruir(go);
			mContactos.Clear();
			scene = name;
			mPorDespertar = new List<MonoBehaviour>();
			try
			{
				sceneBuilder(name);
			}
			finally
			{
				List<MonoBehaviour> scripts = mPorDespertar;
				mPorDespertar = null;
				foreach (MonoBehaviour s in scripts)
					Llamar(s, "Awake");
			}
		}

		public static void Click(float x, float y) { mClicPendiente = new Vector2(x, y); }
		public static void PressKey(KeyCode key) { mTeclaPendiente = key; }
		public static void SetAcceleration(Vector3 value) { aceleracion = value; }
		public static void SetTouches(params Touch[] touches) { toques = touches; }

		/// <summary>What the stand-ins did since the last call.</summary>
		public static List<string> TakeEvents()
		{
			List<string> e = new List<string>(mEventos);
			mEventos.Clear();
			return e;
		}

		internal static void Evento(string texto) { mEventos.Add(texto); }

		/// <summary>A Java plug-in's answer, delivered to that GameObject at the next frame.</summary>
		internal static void EnviarMensaje(string objeto, string metodo, string mensaje)
		{
			mMensajes.Add(() =>
			{
				GameObject go = GameObject.Find(objeto);
				if (go != null) go.SendMessage(metodo, mensaje);
			});
		}

		public static void Run(float seconds)
		{
			for (float t = 0f; t < seconds - step / 2f && !terminado; t += step)
				Frame();
		}

		public static void Frame()
		{
			clic = mClicPendiente;
			mClicPendiente = null;
			tecla = mTeclaPendiente;
			mTeclaPendiente = KeyCode.None;
			// Every frame lasts exactly step, 0.02 seconds, unlike Unity, where Time.deltaTime
			// follows the real time of each frame.
			Time.deltaTime = step;

			Action[] mensajes = mMensajes.ToArray();
			mMensajes.Clear();
			foreach (Action m in mensajes) m();

			for (bool nuevos = true; nuevos; )
			{
				nuevos = false;
				foreach (MonoBehaviour s in Scripts())
					if (!s.iniciado)
					{
						s.iniciado = nuevos = true;
						Llamar(s, "Start");
					}
			}
			// FixedUpdate runs exactly once a frame here, while Unity runs it zero or more times a
			// frame to keep to its fixed time step.
			foreach (MonoBehaviour s in Scripts()) Llamar(s, "FixedUpdate");
			Fisica();
			foreach (MonoBehaviour s in Scripts()) Llamar(s, "Update");
			GUI.NuevoFrame();
			foreach (MonoBehaviour s in Scripts()) Llamar(s, "OnGUI");

			clic = null;
			tecla = KeyCode.None;
			Time.time += step;
			if (escenaPendiente != null)
			{
				string nombre = escenaPendiente;
				escenaPendiente = null;
				LoadScene(nombre);
			}
		}

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> lista = new List<MonoBehaviour>();
			foreach (GameObject go in vivos.ToArray())
				foreach (Component c in go.componentes.ToArray())
					if (c is MonoBehaviour s && !go.destruido)
						lista.Add(s);
			return lista;
		}

		struct Collider
		{
			public SphereCollider esfera;
			public Rigidbody cuerpo;
		}

		/// <summary>
		/// Moves every Rigidbody, then stops two spheres from running into each other; when they
		/// come to overlap, OnCollisionEnter is called on the scripts of both objects.
		/// </summary>
		static void Fisica()
		{
			List<Collider> esferas = new List<Collider>();
			foreach (GameObject go in vivos.ToArray())
			{
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb != null) rb.Paso(step);
				SphereCollider sc = go.GetComponent<SphereCollider>();
				// Only a sphere on an object that also has a Rigidbody takes part in collisions
				// here; in Unity, colliders of other shapes count too, and a collider without a
				// Rigidbody still stops moving bodies.
				if (sc != null && rb != null) esferas.Add(new Collider { esfera = sc, cuerpo = rb });
			}
			for (int i = 0; i < esferas.Count; i++)
				for (int j = i + 1; j < esferas.Count; j++)
				{
					Collider a = esferas[i], b = esferas[j];
					Vector3 entre = b.cuerpo.transform.position - a.cuerpo.transform.position;
					float radios = a.esfera.radius + b.esfera.radius;
					float distancia = entre.magnitude;
					if (distancia > radios + 0.5f)
					{
						mContactos.Remove((a, b));
						continue;
					}
					if (distancia >= radios) continue;
					Vector3 normal = distancia > 1e-4f ? entre / distancia : Vector3.right;
					Vector3 relativa = a.cuerpo.velocity - b.cuerpo.velocity;
					float acercamiento = Vector3.Dot(relativa, normal);
					float inversas = 1f / a.cuerpo.mass + 1f / b.cuerpo.mass;
					if (acercamiento > 0f)
					{
						a.cuerpo.velocity = a.cuerpo.velocity - normal * (acercamiento / inversas / a.cuerpo.mass);
						b.cuerpo.velocity = b.cuerpo.velocity + normal * (acercamiento / inversas / b.cuerpo.mass);
					}
					Vector3 separacion = normal * ((radios - distancia) / inversas);
					a.cuerpo.transform.position = a.cuerpo.transform.position - separacion / a.cuerpo.mass;
					b.cuerpo.transform.position = b.cuerpo.transform.position + separacion / b.cuerpo.mass;
					if (mContactos.Add((a, b)))
					{
						// Only OnCollisionEnter is sent here; Unity also sends OnCollisionStay and
						// OnCollisionExit.
						a.esfera.gameObject.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = relativa });
						b.esfera.gameObject.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = -relativa });
					}
				}
		}

		internal static void Despertar(MonoBehaviour script)
		{
			if (mPorDespertar != null)
				mPorDespertar.Add(script);
			else
				Llamar(script, "Awake");
		}

		static MethodInfo Metodo(Type tipo, string nombre)
		{
			MethodInfo m;
			if (mMetodos.TryGetValue((tipo, nombre), out m)) return m;
			for (Type t = tipo; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(nombre, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return mMetodos[(tipo, nombre)] = m;
		}

		static void Llamar(MonoBehaviour script, string nombre)
		{
			if (!script.destruido) Mensaje(script, nombre, null);
		}

		internal static void Mensaje(MonoBehaviour script, string nombre, object valor)
		{
			MethodInfo m = Metodo(script.GetType(), nombre);
			if (m == null) return;
			try
			{
				m.Invoke(script, m.GetParameters().Length == 0 ? null : new object[] { valor });
			}
			catch (TargetInvocationException e)
			{
				// An exception in a script stops the whole frame here; Unity logs it and goes on
				// with the other scripts.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		static void Destruir(GameObject go)
		{
			go.destruido = true;
			foreach (Component c in go.componentes) c.destruido = true;
			vivos.Remove(go);
		}

		/// <summary>A type by its name or full name, among Unity's, the plug-ins' and the game's.</summary>
		internal static Type Tipo(string nombre)
		{
			Type tipo;
			if (mTipos.TryGetValue(nombre, out tipo)) return tipo;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.FullName == nombre || (t.Name == nombre && typeof(Component).IsAssignableFrom(t)))
						return mTipos[nombre] = t;
			throw new ArgumentException("No type named " + nombre);
		}

		/// <summary>Instantiate: a live copy of the object, its components and its children.</summary>
		internal static GameObject Clonar(GameObject original, Transform padre)
		{
			GameObject copia = new GameObject(padre == null ? original.name + "(Clone)" : original.name);
			foreach (Component c in original.componentes)
			{
				if (c is Transform t)
				{
					copia.transform.localPosition = t.localPosition;
					copia.transform.localRotation = t.localRotation;
					continue;
				}
				// Fields are copied as they stand, so a reference to an object inside the original
				// still points at that object; Unity's Instantiate points such references at the
				// matching copies.
				Component nueva = (Component)MemberwiseCopy(c);
				nueva.gameObject = copia;
				if (nueva is Renderer r)
					r.materials = Array.ConvertAll(r.materials, m => new Material(m));
				copia.componentes.Add(nueva);
				if (nueva is MonoBehaviour s)
				{
					s.iniciado = false;
					Despertar(s);
				}
			}
			if (padre != null)
			{
				copia.transform.parent = padre;
				copia.transform.localPosition = original.transform.localPosition;
				copia.transform.localRotation = original.transform.localRotation;
			}
			foreach (Transform hijo in original.transform.hijos.ToArray())
				Clonar(hijo.gameObject, copia.transform);
			return copia;
		}

		static readonly MethodInfo mClonar = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object MemberwiseCopy(object o) { return mClonar.Invoke(o, null); }
	}
}
