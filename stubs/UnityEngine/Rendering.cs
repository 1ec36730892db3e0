// Stand-in for the Unity engine: Animator parameters, renderer colours and the UI components, with
// nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        internal override void Init() => parameters = new Dictionary<string, bool>(parameters);

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
    }

    public class Renderer : Component
    {
        internal Color tint = Color.white;

        /// <summary>
        /// The renderer's own material, as Unity gives each renderer its copy.
        /// </summary>
        public Material material => new Material(this);
    }

    public class Material
    {
        private readonly Renderer renderer;

        internal Material(Renderer renderer) => this.renderer = renderer;

        public Color color { get => renderer.tint; set => renderer.tint = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get => tint; set => tint = value; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}
