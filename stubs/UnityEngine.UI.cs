// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events): the widgets' state and the click
// event, nothing drawn. UnityEngine.SceneManagement and UnityEngine.Serialization are only imported
// by the scripts: one empty type in each keeps those using lines compiling.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke()
        {
            foreach (var call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Text : MonoBehaviour
    {
        public string text;
        public int fontSize;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    // Setting normalizedPosition moves the content across the viewport: 0 shows its left or bottom
    // end, 1 its right or top end.
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content, viewport;
        Vector2 position;

        public Vector2 normalizedPosition
        {
            get => position;
            set
            {
                position = value;
                var range = content.rect.size - viewport.rect.size;
                content.localPosition = new Vector3(range.x * (0.5f - value.x), range.y * (0.5f - value.y));
            }
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute { }
}
