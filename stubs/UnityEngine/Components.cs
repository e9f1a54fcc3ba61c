// Stand-in for the Unity engine (not Unity): rendering, animation, particles, colliders and the
// camera, as plain state that nothing draws.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material
    {
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);
        public Color color = Color.white;

        internal Material Copy() => (Material)MemberwiseClone();
    }

    /// <summary>One material per renderer, its own copy in an Instantiate'd object.</summary>
    public class Renderer : Component
    {
        public Material material { get; private set; } = new Material();

        internal override Component Clone()
        {
            Renderer copy = (Renderer)base.Clone();
            copy.material = material.Copy();
            return copy;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// A fixed 1.6 in this stub, where Unity derives the aspect from the screen's width over
        /// its height.
        /// </summary>
        public float aspect = 1.6f;

        /// <summary>The active camera tagged "MainCamera".</summary>
        public static Camera main => Engine.objects.Find(o => o.activeInHierarchy && o.CompareTag("MainCamera"))?.GetComponent<Camera>();
    }

    /// <summary>Bool, int and trigger parameters; no clip plays, so a host's Play(state) stands for reaching a state.</summary>
    public class Animator : Behaviour
    {
        Dictionary<int, int> parameters = new Dictionary<int, int>();
        string state = string.Empty;

        public static int StringToHash(string name) => name.GetHashCode();

        public void SetBool(int id, bool value) => parameters[id] = value ? 1 : 0;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public bool GetBool(int id) => parameters.GetValueOrDefault(id) != 0;
        public void SetInteger(int id, int value) => parameters[id] = value;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public int GetInteger(string name) => parameters.GetValueOrDefault(StringToHash(name));
        /// <summary>
        /// A trigger is a plain bool that stays set in this stub; Unity resets a trigger once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => SetBool(name, true);
        public void Play(string stateName) => state = stateName;
        /// <summary>
        /// Always false here; Unity reports true while the layer is blending between states.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state };

        internal override Component Clone()
        {
            Animator copy = (Animator)base.Clone();
            copy.parameters = new Dictionary<int, int>(parameters);
            return copy;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;

        public bool IsName(string name) => this.name == name;
    }

    public class Animation : Behaviour
    {
        string playing;

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public bool IsPlaying(string name) => playing == name;
    }

    public class Gradient
    {
    }

    public class ParticleSystem : Component
    {
        Gradient gradient;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule { system = this };

        /// <summary>Writes through to its particle system.</summary>
        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem system;

            public Gradient color { get => system.gradient; set => system.gradient = value; }
        }
    }
}
