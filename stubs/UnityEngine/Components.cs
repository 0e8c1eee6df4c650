// Stand-in for the Unity engine (UnityEngine): Animator, Animation, AudioSource, AudioClip, 2D colliders, textures; they keep their values and play nothing.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            m_bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return m_bools.TryGetValue(name, out bool v) && v;
        }

        /// <summary>
        /// SetInteger, SetTrigger and ResetTrigger do nothing in this stub, unlike Unity, where
        /// they set animator parameters; only bools are stored.
        /// </summary>
        public void SetInteger(string name, int value)
        {
        }

        public void SetTrigger(string name)
        {
        }

        public void ResetTrigger(string name)
        {
        }
    }

    public class Animation : Behaviour
    {
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }

        /// <summary>
        /// Always 0 in this stub, unlike Unity, which gives the clip's duration, so a non-looping
        /// AudioSource stops counting as playing once time passes its play time.
        /// </summary>
        public float length
        {
            get { return 0f; }
        }
    }

    public enum AudioRolloffMode
    {
        Linear = 1
    }

    public class AudioSource : Behaviour
    {
        private bool m_playing;
        private bool m_paused;
        private int m_playFrame;
        private double m_playTime;

        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public bool bypassEffects;
        public float volume = 1f;
        public float spread;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public float panStereo;
        public float spatialBlend;
        public AudioRolloffMode rolloffMode;

        public bool isPlaying
        {
            get
            {
                if (!m_playing || m_paused)
                {
                    return false;
                }
                if (loop || Time.s_frameCount == m_playFrame)
                {
                    return true;
                }
                float length = clip != null ? clip.length : 0f;
                return Time.s_time < m_playTime + length;
            }
        }

        public void Play()
        {
            m_playing = clip != null;
            m_paused = false;
            m_playFrame = Time.s_frameCount;
            m_playTime = Time.s_time;
        }

        public void Stop()
        {
            m_playing = false;
            m_paused = false;
        }

        public void Pause()
        {
            m_paused = m_playing;
        }

    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.white;
            // Named colours such as "red" give false in this stub; Unity accepts them.
            if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#')
            {
                return false;
            }
            string hex = htmlString.Substring(1);
            if (hex.Length == 3 || hex.Length == 4)
            {
                string wide = "";
                foreach (char c in hex)
                {
                    wide += new string(c, 2);
                }
                hex = wide;
            }
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v))
            {
                return false;
            }
            if (hex.Length == 6)
            {
                v = (v << 8) | 0xFF;
            }
            color = new Color(((v >> 24) & 0xFF) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }
    }
}
