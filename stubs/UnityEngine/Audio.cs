// Stand-in for UnityEngine's audio: nothing is heard. A source keeps its clip, volume and playing
// state for the clip's length, and records every Play and PlayOneShot so the host can show sounds.
using System.Globalization;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; a placeholder clip lasts one.
        [SerializeField]
        internal float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip = null;
        [SerializeField]
        private float m_Volume = 1f;
        private float remaining;
        private bool paused;

        public float volume { get { return m_Volume; } set { m_Volume = value; } }
        public bool isPlaying { get { return remaining > 0f && !paused; } }

        // A paused clip resumes; otherwise the clip starts over.
        public void Play()
        {
            if (!paused || remaining <= 0f)
            {
                remaining = m_Clip != null ? m_Clip.length : 0f;
            }
            paused = false;
            Record("Play", m_Clip);
        }

        public void Stop()
        {
            remaining = 0f;
            paused = false;
        }

        public void Pause()
        {
            paused = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
            Record("PlayOneShot", clip);
        }

        private void Update()
        {
            if (!paused)
            {
                remaining -= Time.deltaTime;
            }
        }

        private void Record(string call, AudioClip played)
        {
            EngineHost.Record(call + " " + (played != null ? played.name : "(no clip)") + " on " + name + " at volume " + m_Volume.ToString(CultureInfo.InvariantCulture));
        }
    }
}
