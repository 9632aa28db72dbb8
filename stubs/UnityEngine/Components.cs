// Stands in for the Unity engine: renderers, particles, animator, audio, text, rigidbody and camera.
// They only keep state where the renderer or a device would act: nothing is drawn, heard, animated or simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
	}

	public class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}
	}

	public class Animator : Component {
		Dictionary<string, bool> bools;
		public bool isInitialized => gameObject.activeInHierarchy;

		public void SetBool(string name, bool value) {
			(bools ??= new Dictionary<string, bool>())[name] = value;
		}

		public bool GetBool(string name) => bools != null && bools.TryGetValue(name, out bool value) && value;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Unity's AudioSource has no such members; these three only record the last PlayOneShot
		/// call and count the calls.
		/// </summary>
		public AudioClip lastOneShot { get; private set; }
		public float lastOneShotVolume { get; private set; }
		public int oneShotCount { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void Pause() {
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) {
			lastOneShot = clip;
			lastOneShotVolume = volumeScale;
			oneShotCount++;
		}
	}

	public class TextMesh : Component {
		public string text;
	}

	public enum RigidbodyInterpolation { None, Interpolate }

	public enum RigidbodyConstraints { None = 0, FreezePositionY = 4 }

	public class Rigidbody : Component {
		public RigidbodyInterpolation interpolation;
		public RigidbodyConstraints constraints;

		/// <summary>
		/// Sets the position at once in this stub, unlike Unity, which moves the body during the
		/// next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) {
			transform.position = position;
		}
	}

	/// <summary>
	/// A plain orthographic view, one world unit a pixel, centred on the camera's position.
	/// </summary>
	public class Camera : Component {
		public static Camera main => Engine.Active().Where(g => g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);

		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position + transform.right * position.x + transform.up * position.y, transform.forward);

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 offset = position - transform.position;
			return new Vector3(Vector3.Dot(offset, transform.right), Vector3.Dot(offset, transform.up), Vector3.Dot(offset, transform.forward));
		}
	}
}
