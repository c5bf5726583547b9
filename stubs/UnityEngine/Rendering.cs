// Stand-in for UnityEngine's cameras, renderers, materials, shaders, textures and particle systems.
// Nothing is drawn: a camera projects points with a perspective projection and counts its renders;
// the others hold their values. A particle system is alive for its duration after it plays; every
// Play is recorded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField]
        private float m_FieldOfView = 60f;
        [SerializeField]
        private RenderTexture m_TargetTexture;

        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

        /// <summary>How many times Render was called (for the host: nothing is drawn).</summary>
        public int RenderCount { get; private set; }

        private float TanHalfFieldOfView
        {
            get { return (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); }
        }

        private static float Aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public void Render()
        {
            RenderCount++;
            if (m_TargetTexture != null)
            {
                m_TargetTexture.created = true;
            }
        }

        // Pixels from the bottom-left corner; z is the distance along the camera's forward axis.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float perUnit = 1f / (TanHalfFieldOfView * local.z);
            return new Vector3((1f + local.x * perUnit / Aspect) * 0.5f * Screen.width, (1f + local.y * perUnit) * 0.5f * Screen.height, local.z);
        }

        // The ray starts at the camera's position.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = (2f * position.x / Screen.width - 1f) * Aspect * TanHalfFieldOfView;
            float y = (2f * position.y / Screen.height - 1f) * TanHalfFieldOfView;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // Every renderer has a material: a blank one is made when none was set.
        public Material material
        {
            get { return m_Material ?? (m_Material = new Material()); }
            set { m_Material = value; }
        }
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        internal Material()
        {
        }

        public Texture mainTexture { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            Color color;
            return colors.TryGetValue(propertyName, out color) ? color : Color.white;
        }
    }

    public class Shader : Object
    {
        public int maximumLOD { get; set; }
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
        // Made when a camera first renders into it.
        internal bool created;

        public bool IsCreated()
        {
            return created;
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField]
        private float duration = 1f;
        private float startTime = float.NegativeInfinity;

        public bool enableEmission { get; set; } = true;

        // Plays on awake, as a system set to play on awake does.
        private void Awake()
        {
            Play(false);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.startTime = Time.time;
                EngineHost.Record("Play particles " + system.name);
            }
        }

        // Alive while playing within its duration.
        public bool IsAlive(bool withChildren)
        {
            return Systems(withChildren).Any(system => Time.time - system.startTime < system.duration);
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }
    }
}
