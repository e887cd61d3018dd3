// Stands in for Unity 5's ParticleSystem (legacy start* properties and the emission module). Nothing is drawn; particles
// are counted: emitted at emissionRate while playing, each living startLifetime seconds of scaled time.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
        }

        readonly List<float> m_Ages = new List<float>();
        bool m_EmissionEnabled = true;
        bool m_Playing;
        bool m_Paused;
        float m_Pending;

        public bool playOnAwake = true;
        public bool loop = true;
        public float duration = 5f;
        public float startLifetime = 5f;
        /// <summary>
        /// Only stored: particles here carry nothing but an age, so startSpeed has no effect,
        /// whereas in Unity it sets the speed of each new particle.
        /// </summary>
        public float startSpeed = 5f;
        public float emissionRate = 10f;
        public int maxParticles = 1000;
        public float time;

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps.m_Playing) ps.time = 0f;
                ps.m_Playing = true;
                ps.m_Paused = false;
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) { ps.m_Playing = false; ps.m_Paused = false; }
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.m_Paused = true;
        }

        public void Clear() { Clear(true); }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.m_Ages.Clear();
        }

        public void Emit(int count)
        {
            for (int i = 0; i < count && m_Ages.Count < maxParticles; i++) m_Ages.Add(0f);
        }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        void OnEnable() { if (playOnAwake) Play(false); }

        void Update()
        {
            if (m_Paused) return;
            float dt = Time.deltaTime;
            for (int i = m_Ages.Count - 1; i >= 0; i--)
            {
                m_Ages[i] += dt;
                if (m_Ages[i] >= startLifetime) m_Ages.RemoveAt(i);
            }
            if (!m_Playing) return;
            time += dt;
            if (time >= duration)
            {
                if (loop) time %= duration > 0f ? duration : 1f;
                else { time = duration; m_Playing = false; return; }
            }
            if (!m_EmissionEnabled) return;
            m_Pending += emissionRate * dt;
            int n = (int)m_Pending;
            m_Pending -= n;
            Emit(n);
        }
    }
}
