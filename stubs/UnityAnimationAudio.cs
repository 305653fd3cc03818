/*
 * Stand-in for the Unity engine's Animator, Animation and audio components. No clips are played:
 * the Animator keeps its parameters, triggers and layer weights, the Animation its states and which
 * one plays, and an AudioSource what it was told to play.
 */
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		static Dictionary<int, string> s_Names = new Dictionary<int, string>();
		Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		List<float> m_LayerWeights = new List<float> { 1f };
		public bool applyRootMotion;
		public float speed = 1f;

		// A stable hash of the name, remembered so that parameters set by hash keep their names.
		public static int StringToHash(string name)
		{
			int hash = unchecked((int)2166136261);
			foreach(char c in name)
				hash = unchecked((hash ^ c) * 16777619);
			s_Names[hash] = name;
			return hash;
		}
		static string Name(int id) => s_Names.TryGetValue(id, out string name) ? name : id.ToString();

		// The controller's layers; the scene sets how many it has.
		public int layerCount
		{
			get => m_LayerWeights.Count;
			set { while(m_LayerWeights.Count < value) m_LayerWeights.Add(0f); }
		}
		public void SetLayerWeight(int layer, float weight) { m_LayerWeights[layer] = weight; }
		public float GetLayerWeight(int layer) => m_LayerWeights[layer];
		public bool IsInTransition(int layer) => false;

		public IEnumerable<KeyValuePair<string, object>> parameters => m_Parameters;
		T Get<T>(string name) => m_Parameters.TryGetValue(name, out object v) && v is T t ? t : default(T);
		public void SetFloat(string name, float value) { m_Parameters[name] = value; }
		public void SetFloat(int id, float value) { SetFloat(Name(id), value); }
		public float GetFloat(string name) => Get<float>(name);
		public float GetFloat(int id) => GetFloat(Name(id));
		public void SetInteger(string name, int value) { m_Parameters[name] = value; }
		public void SetInteger(int id, int value) { SetInteger(Name(id), value); }
		public int GetInteger(string name) => Get<int>(name);
		public int GetInteger(int id) => GetInteger(Name(id));
		public void SetBool(string name, bool value) { m_Parameters[name] = value; }
		public void SetBool(int id, bool value) { SetBool(Name(id), value); }
		public bool GetBool(string name) => Get<bool>(name);
		public bool GetBool(int id) => GetBool(Name(id));
		// A trigger stays set until the (absent) state machine would consume it.
		public void SetTrigger(string name) { m_Parameters[name] = "trigger"; }
		public void SetTrigger(int id) { SetTrigger(Name(id)); }
		public void ResetTrigger(string name) { m_Parameters.Remove(name); }
		public void ResetTrigger(int id) { ResetTrigger(Name(id)); }
	}

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public AnimationClip clip;
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		public string m_Playing;
		public bool isPlaying => m_Playing != null;
		public void AddClip(AnimationClip clip, string newName) { m_States.Add(new AnimationState { name = newName, clip = clip }); }
		public AnimationState this[string name] => m_States.Find(s => s.name == name);
		public IEnumerator GetEnumerator() => m_States.GetEnumerator();
		public bool Play(string animation)
		{
			if(this[animation] == null)
				return false;
			m_Playing = animation;
			return true;
		}
		public void Stop() { m_Playing = null; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		// The last clip played on it, by Play or PlayOneShot.
		public AudioClip lastPlayed { get; private set; }
		public void Play() { isPlaying = clip != null; lastPlayed = clip; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastPlayed = clip; }
	}

	public class AudioLowPassFilter : Behaviour
	{
	}

	public class AudioReverbFilter : Behaviour { }
}
