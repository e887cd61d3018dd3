// Stands in for Unity 5's audio: AudioClip, AudioSource, AudioListener (UnityEngine) and AudioMixer (UnityEngine.Audio).
// Nothing is heard; the state is kept.
// Stub-only: AudioClip.FromFile(path, name) (internal; Resources.Load uses it) reads a clip's length from a WAV header;
// AudioSource.Played lists every clip started by Play/PlayOneShot; AudioMixer.Expose(name, value) declares an exposed
// parameter with its value, as the mixer asset would (SetFloat/GetFloat/ClearFloat refuse names that are not exposed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        int m_Samples;
        int m_Frequency = 44100;

        AudioClip() { }

        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }

        // RIFF/WAVE: "fmt " gives channels, sample rate and block size; "data" gives the data size (the declared
        // size counts, so a header with no samples still stands for its length). Any other file: length 0.
        internal static AudioClip FromFile(string path, string name)
        {
            var clip = new AudioClip { name = name };
            try
            {
                using (var r = new BinaryReader(File.OpenRead(path)))
                {
                    if (r.BaseStream.Length < 12 || Encoding.ASCII.GetString(r.ReadBytes(4)) != "RIFF") return clip;
                    r.ReadInt32();
                    if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "WAVE") return clip;
                    int blockAlign = 0;
                    while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
                    {
                        string id = Encoding.ASCII.GetString(r.ReadBytes(4));
                        int size = r.ReadInt32();
                        long next = r.BaseStream.Position + size + (size & 1);
                        if (id == "fmt ")
                        {
                            r.ReadInt16();
                            r.ReadInt16();
                            clip.m_Frequency = r.ReadInt32();
                            r.ReadInt32();
                            blockAlign = r.ReadInt16();
                        }
                        else if (id == "data")
                        {
                            if (blockAlign > 0) clip.m_Samples = size / blockAlign;
                            break;
                        }
                        r.BaseStream.Position = next;
                    }
                }
            }
            catch (IOException) { }
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> Played = new List<AudioClip>();

        AudioClip m_Clip;
        float m_Volume = 1f;
        float m_Time;
        bool m_Playing;
        bool m_Paused;

        public bool mute;
        public bool loop;
        public bool playOnAwake = true;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public float time
        {
            get { return m_Time; }
            set { m_Time = Mathf.Clamp(value, 0f, m_Clip != null ? m_Clip.length : 0f); }
        }

        public void Play()
        {
            if (m_Clip == null) return;
            if (m_Playing && !m_Paused) m_Time = 0f;
            m_Playing = true;
            m_Paused = false;
            Played.Add(m_Clip);
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
        }

        public void Pause() { if (m_Playing) m_Paused = true; }

        public void UnPause() { m_Paused = false; }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        /// <summary>
        /// volumeScale is ignored in this stub; in Unity it scales the volume of this one-shot
        /// relative to the source's volume.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
            Played.Add(clip);
        }

        void OnEnable() { if (playOnAwake) Play(); }

        void OnDisable() { Stop(); }

        void Update()
        {
            if (AudioListener.pause) return;
            float dt = Time.unscaledDeltaTime;
            if (!isPlaying) return;
            m_Time += dt;
            float len = m_Clip != null ? m_Clip.length : 0f;
            if (m_Time < len) return;
            if (loop && len > 0f) m_Time %= len;
            else Stop();
        }
    }

    public sealed class AudioListener : Behaviour
    {
        static float s_Volume = 1f;

        public static float volume { get { return s_Volume; } set { s_Volume = Mathf.Clamp01(value); } }
        public static bool pause;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Defaults = new Dictionary<string, float>();
        readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();

        public void Expose(string name, float value = 0f)
        {
            m_Defaults[name] = value;
            m_Values.Remove(name);
        }

        public bool SetFloat(string name, float value)
        {
            if (!m_Defaults.ContainsKey(name)) return false;
            m_Values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            if (m_Values.TryGetValue(name, out value)) return true;
            return m_Defaults.TryGetValue(name, out value);
        }

        public bool ClearFloat(string name)
        {
            if (!m_Defaults.ContainsKey(name)) return false;
            m_Values.Remove(name);
            return true;
        }
    }
}
