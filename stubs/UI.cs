// Stand-in for the Unity engine: the UI and TextMesh Pro components that the scripts use. Nothing
// is drawn; the host reads the state that they keep.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        /// <summary>The object must have been made with a RectTransform.</summary>
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public abstract class TMP_Text : Behaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
