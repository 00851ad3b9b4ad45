// Stand-in for Unity's scene objects: Object, GameObject, Component, MonoBehaviour, Transform and
// the components that the game's scripts use (Renderer, Material, MeshFilter, Mesh, AudioSource,
// Rigidbody, SphereCollider, GUITexture) and its assets (AudioClip, Texture, Font, TextAsset).
// Only the members that the scripts call; art and sound are blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each GameObject joins the engine's live list when it is built. World position and rotation
	/// are composed through the parents, with no scale at all.
	/// </summary>
	public class Object
	{
		public string name { get; set; }
		internal bool destruido;

		/// <summary>False when null or destroyed, as the scripts' <c>if(objeto)</c> expects.</summary>
		public static implicit operator bool(Object o) { return !(o is null) && !o.destruido; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNulo = !a, bNulo = !b;
			if (aNulo || bNulo)
				return aNulo && bNulo;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object obj && this == obj; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		/// <summary>Clones a GameObject with its children and components.</summary>
		public static Object Instantiate(Object original)
		{
			// A Component throws here just as null does, unlike Unity, which clones the
			// component's GameObject and returns the copied component.
			if (original is GameObject go)
				return Engine.Clonar(go, null);
			throw new ArgumentException("The Object you want to instantiate is null.");
		}

		/// <summary>Keeps the object's root across scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			Engine.persistentes.Add(go.transform.raiz.gameObject);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> componentes = new List<Component>();
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			componentes.Add(transform);
			Engine.vivos.Add(this);
		}

		/// <summary>The first live object of that name, children included.</summary>
		public static GameObject Find(string name)
		{
			// A name with '/' is compared whole, where Unity reads it as a hierarchy path;
			// Transform.Find below does the same.
			foreach (GameObject go in Engine.vivos)
				if (go.name == name)
					return go;
			return null;
		}

		/// <summary>Adds a component by its type's name: Unity's and the game's classes.</summary>
		public Component AddComponent(string className) { return AddComponent(Engine.Tipo(className)); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			componentes.Add(c);
			if (c is MonoBehaviour script)
				Engine.Despertar(script);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in componentes)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>Calls the method of that name on every script of this object.</summary>
		internal void SendMessage(string methodName, object value)
		{
			foreach (Component c in componentes.ToArray())
				if (c is MonoBehaviour script)
					Engine.Mensaje(script, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject == null ? null : gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() { return gameObject == null ? default(T) : gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject == null ? null : gameObject.GetComponent(type); }
	}

	/// <summary>A game script. Made with AddComponent, or with new and then no GameObject.</summary>
	public class MonoBehaviour : Component
	{
		internal bool iniciado;
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		Transform mPadre;
		internal readonly List<Transform> hijos = new List<Transform>();
		Vector3 mPosicionLocal = Vector3.zero;
		Quaternion mRotacionLocal = Quaternion.identity;

		internal Transform raiz { get { return mPadre == null ? this : mPadre.raiz; } }

		/// <summary>Setting the parent keeps the world position and rotation, as Unity does.</summary>
		public Transform parent
		{
			get { return mPadre; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (mPadre != null) mPadre.hijos.Remove(this);
				mPadre = value;
				if (value != null) value.hijos.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 localPosition { get { return mPosicionLocal; } set { mPosicionLocal = value; } }
		public Quaternion localRotation { get { return mRotacionLocal; } set { mRotacionLocal = value; } }

		public Vector3 position
		{
			get { return mPadre == null ? mPosicionLocal : mPadre.TransformPoint(mPosicionLocal); }
			set { mPosicionLocal = mPadre == null ? value : Quaternion.Inverse(mPadre.rotation) * (value - mPadre.position); }
		}

		public Quaternion rotation
		{
			get { return mPadre == null ? mRotacionLocal : mPadre.rotation * mRotacionLocal; }
			set { mRotacionLocal = mPadre == null ? value : Quaternion.Inverse(mPadre.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Transform Find(string name)
		{
			foreach (Transform h in hijos)
				if (h.gameObject.name == name)
					return h;
			return null;
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self)
				localRotation = localRotation * Quaternion.Euler(eulers);
			else
				rotation = Quaternion.Euler(eulers) * rotation;
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position = position + (relativeTo == Space.Self ? TransformDirection(translation) : translation);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 TransformPoint(Vector3 point) { return position + rotation * point; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				float[,] r = Quaternion.Inverse(rotation).Matriz();
				Vector3 t = Quaternion.Inverse(rotation) * -position;
				return new Matrix4x4 { m = new float[,] {
					{ r[0, 0], r[0, 1], r[0, 2], t.x },
					{ r[1, 0], r[1, 1], r[1, 2], t.y },
					{ r[2, 0], r[2, 1], r[2, 2], t.z },
					{ 0f, 0f, 0f, 1f } } };
			}
		}
	}

	public class Material : Object
	{
		public Color color;
		readonly Dictionary<string, Color> mColores = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> mDesplazamientos = new Dictionary<string, Vector2>();

		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mColores = new Dictionary<string, Color>(source.mColores);
			mDesplazamientos = new Dictionary<string, Vector2>(source.mDesplazamientos);
		}

		public void SetColor(string name, Color value) { mColores[name] = value; }

		public void SetTextureOffset(string name, Vector2 value) { mDesplazamientos[name] = value; }

		public Vector2 GetTextureOffset(string name)
		{
			Vector2 v;
			return mDesplazamientos.TryGetValue(name, out v) ? v : Vector2.zero;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// Writing materials[i] changes this renderer, and material is never instanced, unlike
		/// Unity, whose materials returns a copy of the array and whose material makes a
		/// per-renderer copy.
		/// </summary>
		public Material[] materials = { new Material("Default") };

		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class AudioClip : Object
	{
		public float length { get; }

		/// <summary>A silent clip of that length: the game's sounds are not here.</summary>
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Component
	{
		public float pitch = 1f;
		public float volume = 1f;
		bool mSonando;
		float mFinDisparos;

		/// <summary>Starts the source's own looping sound.</summary>
		public void Play() { mSonando = true; }

		/// <summary>
		/// pitch and volumeScale are ignored, so a one-shot lasts the clip's length at any pitch,
		/// unlike Unity.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null)
				mFinDisparos = Math.Max(mFinDisparos, Time.time + clip.length);
		}

		public bool isPlaying { get { return mSonando || Time.time < mFinDisparos; } }
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	public class TextAsset : Object
	{
		public string text { get; }

		public TextAsset(string text) { this.text = text; }
	}

	public class GUITexture : Component
	{
		public Rect pixelInset;
		public Color color;
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionY = 4, FreezeRotationX = 16, FreezeRotationZ = 64 }

	public enum ForceMode { Force = 0, Impulse = 1 }

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;
		public bool useGravity = true;
		public float angularDrag = 0.05f;
		public RigidbodyConstraints constraints;
		Vector3 mFuerza, mImpulso;

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		/// <summary>A force in the body's own axes, applied at the next physics step.</summary>
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			Vector3 mundo = transform.rotation * force;
			if (mode == ForceMode.Impulse)
				mImpulso = mImpulso + mundo;
			else
				mFuerza = mFuerza + mundo;
		}

		/// <summary>Forces over mass into velocity, velocity into position, frozen axes held.</summary>
		internal void Paso(float dt)
		{
			// There are no collisions and no rotation step, so the FreezeRotation flags,
			// angularDrag and SphereCollider do nothing here, unlike Unity's physics.
			velocity = velocity + mFuerza * (dt / mass) + mImpulso / mass;
			if (useGravity)
				velocity = velocity + new Vector3(0f, -9.81f * dt, 0f);
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
			transform.position = transform.position + velocity * dt;
			mFuerza = Vector3.zero;
			mImpulso = Vector3.zero;
		}
	}

	public class SphereCollider : Component
	{
		public float radius = 0.5f;
	}

	public class Collision
	{
		public Vector3 relativeVelocity { get; internal set; }
	}
}
