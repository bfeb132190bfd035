// Stand-in for Unity's UI Text (UnityEngine.UI), not Unity's code: it holds its text and colour.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
