// Stand-in for Unity's UI module (UnityEngine.UI): the image and text components the game sets.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
