// Stand-in for the Unity engine, not its code: the UI components.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
}

public class Image : Component
{
    public Sprite sprite;
    public Color color = Color.white;
}
