// Stand-in for Unity 4's assets and plain components: sprites, textures, clips, shaders, materials,
// renderers, lights, cameras, audio sources, animators, text meshes and particle emitters. They hold
// state only: nothing is rendered and no sound is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Sprite : Object { }

	public class Texture : Object { }

	public class AudioClip : Object { }

	public class Shader : Object {
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		public static Shader Find(string name) {
			Shader shader;
			if (!shaders.TryGetValue(name, out shader))
				shaders[name] = shader = new Shader { name = name };
			return shader;
		}

		public static int PropertyToID(string name) {
			int id;
			if (!ids.TryGetValue(name, out id))
				ids[name] = id = ids.Count + 1;
			return id;
		}
	}

	public class Material : Object {
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;

		public void SetColor(int nameID, Color value) {
			if (nameID == Shader.PropertyToID("_Color"))
				color = value;
		}
	}

	public class Renderer : Component {
		public Material sharedMaterial;
		bool ownMaterial;

		// as in Unity, the first use makes a copy of the shared material for this renderer alone
		public Material material {
			get {
				if (!ownMaterial) {
					sharedMaterial = sharedMaterial == null ? new Material { name = name } : (Material)Instantiate(sharedMaterial);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set {
				sharedMaterial = value;
				ownMaterial = true;
			}
		}
	}

	public class Light : Behaviour {
		public float intensity = 1f;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		public static Camera main {
			get {
				foreach (GameObject go in Host.objects)
					if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera camera = go.GetComponent<Camera>();
						if (camera != null && camera.enabled)
							return camera;
					}
				return null;
			}
		}

		// orthographic: the ray starts on the camera's plane and runs along its forward
		public Ray ScreenPointToRay(Vector3 position) {
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				(position.y / Screen.height - 0.5f) * 2f * orthographicSize, 0f);
			return new Ray(transform.position + transform.rotation * local, transform.forward);
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		[NonSerialized] bool playing;
		// every one-shot this source has played, for the host to see
		[NonSerialized] public readonly List<AudioClip> oneShots = new List<AudioClip>();

		public bool isPlaying { get { return playing && enabled; } }

		public void Play() { playing = enabled && gameObject.activeInHierarchy; }

		public void Stop() { playing = false; }

		public void Pause() { playing = false; }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) {
			if (enabled && gameObject.activeInHierarchy)
				oneShots.Add(clip);
		}
	}

	public class Animator : Behaviour {
		[NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { bools[name] = value; }

		public bool GetBool(string name) {
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class GUIText : Behaviour {
		public string text = "";
	}

	public class ParticleEmitter : Behaviour {
		public bool emit = true;
	}

	public interface ICanvasRaycastFilter {
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}
}
