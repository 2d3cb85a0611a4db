// Stand-in for the Unity engine (UnityEngine.dll): the built-in components. Nothing is drawn or
// played: what a player would see or hear is written as a one-line report. Physics is plain: a
// body moves by its velocity, which its drag slows; rays test sphere and axis-aligned box
// colliders. Only the members that the game, its plug-ins, the example and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material() { }

		public Material(Material source)
		{
			color = source.color;
			mainTexture = source.mainTexture;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out var v) ? v : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { return scales.TryGetValue(propertyName, out var v) ? v : new Vector2(1, 1); }
	}

	public class Renderer : Behaviour
	{
		Material shared = new Material();
		internal Material ownMaterial;

		/// <summary>This renderer's own copy of the shared material, made on first use.</summary>
		public Material material { get { return ownMaterial ?? (ownMaterial = new Material(shared)); } }
		public Material sharedMaterial { get { return ownMaterial ?? shared; } }
		public Material[] materials { get { return new[] { material }; } }
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class MeshFilter : Component { }

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		float playingUntil = -1;

		/// <summary>From Play until Stop or until the clip's length has passed.</summary>
		public bool isPlaying { get { return Time.time < playingUntil; } }

		public void Play()
		{
			if (!enabled || clip == null) return;
			playingUntil = Time.time + clip.length;
			Sound(clip);
		}

		public void Stop() { playingUntil = -1; }

		public void PlayOneShot(AudioClip clip)
		{
			if (enabled && clip != null) Sound(clip);
		}

		/// <summary>At the volume the player hears: the source's times the listener's.</summary>
		void Sound(AudioClip played)
		{
			Engine.Report(string.Format(Mathf.Invariant, "sound {0} volume {1:0.##} pitch {2:0.##}", played.name, volume * AudioListener.volume, pitch));
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Animation : Behaviour
	{
		float playingUntil = -1;

		/// <summary>For one second after Play.</summary>
		public bool isPlaying { get { return Time.time < playingUntil; } }

		/// <summary>The default clip, named after the object.</summary>
		public void Play() { Play(gameObject.name); }

		public void Play(string animation)
		{
			playingUntil = Time.time + 1;
			Engine.Report("animation " + animation);
		}

		public void Stop() { playingUntil = -1; }
	}

	public struct AnimatorStateInfo
	{
		public int nameHash { get; internal set; }
	}

	/// <summary>A bool parameter set true puts the animator in the state "Base Layer.NAME".</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		int state;

		public static int StringToHash(string name)
		{
			int hash = 17;
			foreach (char c in name) hash = hash * 31 + c;
			return hash;
		}

		public void SetBool(string name, bool value)
		{
			parameters.TryGetValue(name, out bool old);
			if (old == value) return;
			parameters[name] = value;
			Engine.Report("animator " + name + "=" + (value ? "true" : "false"));
			if (value) state = StringToHash("Base Layer." + name);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { nameHash = state }; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		/// <summary>The ray from the camera through a screen point, in pixels from the bottom left.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			var local = new Vector3((2 * position.x / Screen.width - 1) * tan * Screen.width / Screen.height, (2 * position.y / Screen.height - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		/// <summary>Screen pixels from the bottom left; z is the distance along the view.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3((local.x / local.z / tan * Screen.height / Screen.width + 1) * Screen.width / 2, (local.y / local.z / tan + 1) * Screen.height / 2, local.z);
		}
	}

	public enum ForceMode { VelocityChange }

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float drag;
		public RigidbodyConstraints constraints;

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }

		/// <summary>No gravity and no contacts: the body moves by its velocity, slowed by its drag.</summary>
		internal void Step(float deltaTime)
		{
			if (isKinematic || constraints == RigidbodyConstraints.FreezeAll) return;
			transform.position += velocity * deltaTime;
			velocity *= Math.Max(0, 1 - drag * deltaTime);
		}
	}

	public abstract class Collider : Behaviour
	{
		public bool isTrigger;

		/// <summary>The distance along the ray where it enters, or null.</summary>
		internal abstract float? Hit(Ray ray);
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float? Hit(Ray ray)
		{
			Vector3 toCentre = transform.position - ray.origin;
			float along = Vector3.Dot(toCentre, ray.direction);
			float squared = radius * radius - (toCentre.sqrMagnitude - along * along);
			if (squared < 0) return null;
			float enter = along - (float)Math.Sqrt(squared);
			return enter >= 0 ? enter : (float?)null;
		}
	}

	/// <summary>Tested as a box aligned with the axes.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal override float? Hit(Ray ray)
		{
			Vector3 c = transform.position;
			float[] origin = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
			float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] half = { size.x / 2, size.y / 2, size.z / 2 };
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(direction[i]) < 1e-8f) {
					if (Math.Abs(origin[i]) > half[i]) return null;
					continue;
				}
				float a = (-half[i] - origin[i]) / direction[i], b = (half[i] - origin[i]) / direction[i];
				enter = Math.Max(enter, Math.Min(a, b));
				exit = Math.Min(exit, Math.Max(a, b));
			}
			return enter <= exit && enter >= 0 ? enter : (float?)null;
		}
	}

	/// <summary>What a script's OnCollision message gets: the other body.</summary>
	public class Collision
	{
		public Collision(Collider other) { collider = other; }
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Rigidbody rigidbody { get { return collider.rigidbody; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = Cast(ray, distance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
			return hitInfo.collider != null;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return Cast(new Ray(origin, direction), distance, layerMask).ToArray();
		}

		/// <summary>Enabled colliders of active objects on the mask's layers, triggers too.</summary>
		static IEnumerable<RaycastHit> Cast(Ray ray, float distance, int layerMask)
		{
			foreach (GameObject g in Engine.objects.ToArray())
				if (g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
					foreach (Collider c in g.GetComponents<Collider>())
						if (c.enabled && c.Hit(ray) is float d && d <= distance)
							yield return new RaycastHit { collider = c, distance = d };
		}
	}
}
