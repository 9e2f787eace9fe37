// Stand-in for Unity's UnityEngine (not the real engine): AudioSource, AudioClip – values only, no sound;
// an AudioSource reports isPlaying from Play until the clip's length (scaled by pitch) has passed in Time.time, or while looping.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// A clip is one second long unless SetPlaceholder sets another length; a Unity clip's
		/// length comes from its audio data.
		/// </summary>
		float m_Length = 1f;
		internal void SetPlaceholder(float seconds) { m_Length = seconds; }
		public float length => m_Length;
	}

	public class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		[NonSerialized] bool m_Playing, m_Paused;
		[NonSerialized] float m_StartTime, m_PausedAt, m_OneShotEnd = float.NegativeInfinity;
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public AudioClip clip { get => m_Clip; set { if (m_Clip != value) { m_Clip = value; m_Playing = false; m_Paused = false; } } }
		float ClipSeconds(AudioClip c) => c == null ? 0f : c.length / Math.Max(0.01f, Math.Abs(pitch));
		public bool isPlaying
		{
			get
			{
				if (Time.time < m_OneShotEnd) return true;
				if (!m_Playing || m_Paused) return false;
				if (loop) return true;
				if (Time.time - m_StartTime >= ClipSeconds(m_Clip)) { m_Playing = false; return false; }
				return true;
			}
		}
		public float time
		{
			get { if (!m_Playing || m_Clip == null) return 0f; float t = (m_Paused ? m_PausedAt : Time.time) - m_StartTime; t *= Math.Abs(pitch); return loop && m_Clip.length > 0f ? t % m_Clip.length : Math.Min(t, m_Clip.length); }
			set { m_StartTime = (m_Paused ? m_PausedAt : Time.time) - value / Math.Max(0.01f, Math.Abs(pitch)); }
		}
		public void Play() { if (m_Clip == null) return; m_Playing = true; m_Paused = false; m_StartTime = Time.time; }
		/// <summary>
		/// volumeScale is ignored here; Unity scales the one-shot's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) m_OneShotEnd = Math.Max(m_OneShotEnd, Time.time + ClipSeconds(c)); }
		public void Stop() { m_Playing = false; m_Paused = false; m_OneShotEnd = float.NegativeInfinity; }
		public void Pause() { if (m_Playing && !m_Paused) { m_Paused = true; m_PausedAt = Time.time; } }
	}
}
