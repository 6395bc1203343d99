// A stand-in for the Unity engine: renderers, animator, canvas, audio and the UI components.
// Nothing is drawn or heard; each keeps what it is given so that it can be read and shown.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        internal override string Describe() => sprite == null ? null : "sprite " + sprite.name + " " + color;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public float startWidth, endWidth;
        public int positionCount => points.Length;
        public void SetVertexCount(int count) => System.Array.Resize(ref points, count);
        public void SetWidth(float start, float end) => (startWidth, endWidth) = (start, end);
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        internal override string Describe() => points.Length == 0 ? null : "line " + string.Join(" ", points.Select(p => (Vector2)p));
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        internal override string Describe() => "animator " + runtimeAnimatorController?.name;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
    }

    public class CanvasRenderer : Component { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float startTime = -1;
        public void Play() => startTime = Time.time;
        public bool isPlaying => clip != null && startTime >= 0 && (loop || Time.time - startTime < clip.length);
        internal override string Describe() => isPlaying ? "playing " + clip.name : null;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> actions = new List<UnityAction>();
        public void AddListener(UnityAction action) => actions.Add(action);
        public void Invoke() => actions.ForEach(a => a());
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        internal override string Describe() => "text \"" + text?.Replace("\n", "\\n") + "\"";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool raycastTarget = true;
        internal override string Describe() => "image " + (sprite == null ? "" : sprite.name + " ") + (transform as RectTransform)?.sizeDelta + " " + color;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// A plain field with no range here, whereas Unity's Slider clamps value between minValue
        /// and maxValue, 0 and 1 by default.
        /// </summary>
        public float value;
        internal override string Describe() => "slider " + value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public class CanvasScaler : Behaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution;
        public ScreenMatchMode screenMatchMode;
    }
}
