// Stand-in for Unity's UI components, which do not run here: only the members the scripts call.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
    }

    public class GridLayoutGroup : Component
    {
        public Vector2 cellSize, spacing;
    }
}
