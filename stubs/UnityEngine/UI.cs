// Stand-in for the game engine's UI components (UnityEngine.UI): they draw nothing and keep what
// the scripts set.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(CanvasRenderer))]
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }
}
