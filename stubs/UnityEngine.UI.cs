// Stand-in for Unity's UI package (UnityEngine.UI): an Image that holds a colour and a sprite, and a
// Button whose onClick the host invokes. Nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
