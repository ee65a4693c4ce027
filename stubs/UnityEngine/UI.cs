// Stand-in for the Unity engine's UI (UnityEngine.UI): not the engine itself. Holds values only; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor;
    }

    public class Selectable : Behaviour
    {
        public ColorBlock colors = new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f)
        };
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        /// <summary>
        /// A plain field in this stub, unlike Unity, whose Slider clamps value between minValue and
        /// maxValue.
        /// </summary>
        public float value;
    }

    public class Scrollbar : Selectable
    {
        public float size = 0.2f;
    }

    public class GridLayoutGroup : Behaviour { }
}
