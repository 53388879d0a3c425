// Stands in for the Unity engine's assets and media components: Resources reads the output's
// Resources folder (text and .bytes files as TextAsset); there is no art, so a sprite, texture,
// sound or animator loads as a blank placeholder named after its path and LoadAll of a sheet is
// empty. Animator, AudioSource, ParticleSystem and SpriteRenderer keep their state and draw or play
// nothing; Camera maps screen points orthographically.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public class Texture : Object { }

	public sealed class Texture2D : Texture
	{
		/// <summary>A blank texture: the PNG signature alone.</summary>
		public byte[] EncodeToPNG() { return new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }; }
	}

	public sealed class Sprite : Object
	{
		/// <summary>
		/// Both values are fixed whatever sprite was loaded, unlike Unity, where they come from the
		/// sprite's own area and pivot.
		/// </summary>
		public Rect rect { get { return new Rect { width = 1f, height = 1f }; } }
		public Vector2 pivot { get { return new Vector2(0.5f, 0.5f); } }
	}

	public sealed class AudioClip : Object { }

	public class RuntimeAnimatorController : Object { }

	public class AnimationCurve { }

	public sealed class Resources
	{
		/// <summary>The Resources folder beside the program.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		static readonly string[] s_textExt = { ".txt", ".xml", ".bytes", ".json", ".csv" };

		public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		static Object Load(string path, Type type)
		{
			foreach (string ext in s_textExt)
			{
				string file = Path.Combine(root, path + ext);
				if (File.Exists(file))
					return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
			}
			if (type == typeof(TextAsset))
				return null;
			Object art = (Object)Activator.CreateInstance(type, true);
			art.name = path;
			return art;
		}

		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }

		/// <summary>
		/// Comes back already done with full progress, whereas Unity's unload finishes over later
		/// frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_progress = 1f, m_done = true }; }
	}

	public class Renderer : Component { }

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 1f;

		/// <summary>Screen pixels to world units for an orthographic camera at this transform.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		}

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			// Ignores the camera's rotation and passes p.z through as the world z, unlike Unity,
			// which rotates the point and treats z as distance from the camera.
			return new Vector3(c.x + (p.x * 2f - 1f) * w, c.y + (p.y * 2f - 1f) * h, p.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / w + 1f) / 2f, ((p.y - c.y) / h + 1f) / 2f, p.z);
		}
	}

	public class AudioBehaviour : Behaviour { }

	public sealed class AudioSource : AudioBehaviour
	{
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, as nothing plays to an end; in Unity it turns false
		/// when a clip that does not loop finishes.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Pause(bool withChildren) { isPlaying = false; }
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; set; }
	}

	/// <summary>Keeps its parameters; there is no state machine to run.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_params = new Dictionary<string, object>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		public void SetBool(string name, bool value) { m_params[name] = value; }
		public void SetFloat(string name, float value) { m_params[name] = value; }
		public void SetInteger(string name, int value) { m_params[name] = value; }
		public int GetInteger(string name) { return m_params.TryGetValue(name, out object v) && v is int i ? i : 0; }
		public void SetTrigger(string name) { m_params[name] = true; }
		public void ResetTrigger(string name) { m_params.Remove(name); }
		public void Rebind() { m_params.Clear(); }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, Experimental.Director.AnimatorControllerPlayable controller) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, Experimental.Director.AnimatorControllerPlayable controller) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, Experimental.Director.AnimatorControllerPlayable controller) { }
	}
}

namespace UnityEngine.Experimental.Director
{
	public sealed class AnimatorControllerPlayable { }
}

namespace UnityEngine.Audio
{
	/// <summary>Keeps its exposed parameters.</summary>
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> m_values = new Dictionary<string, float>();
		/// <summary>
		/// Accepts any name and always returns true, unlike Unity, which returns false for a
		/// parameter that is not exposed.
		/// </summary>
		public bool SetFloat(string name, float value) { m_values[name] = value; return true; }
	}
}
