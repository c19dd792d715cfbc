// Stand-in for Unity's UI (UnityEngine.UI) and TextMeshPro (TMPro): texts, images, a scroll view
// whose content coasts after a drag, and an input field. Nothing is drawn; the host prints them.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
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
    }

    /// <summary>After a drag the content keeps its velocity and slows down while inertia is on;
    /// inertia off stops it.</summary>
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public bool inertia = true;
        public float decelerationRate = 0.135f;
        public Vector2 velocity;
        private bool _dragging;

        public void OnBeginDrag() => _dragging = true;

        public void OnDrag(Vector2 delta)
        {
            content.anchoredPosition += new Vector2(delta.x, 0);
            if (Time.deltaTime > 0) velocity = new Vector2(delta.x / Time.deltaTime, 0);
        }

        public void OnEndDrag() => _dragging = false;

        private void LateUpdate()
        {
            if (_dragging) return;
            if (!inertia)
            {
                velocity = Vector2.zero;
                return;
            }
            float dt = Time.deltaTime;
            velocity *= (float)Math.Pow(decelerationRate, dt);
            if (Mathf.Abs(velocity.x) < 1) velocity = Vector2.zero;
            content.anchoredPosition += velocity * dt;
        }
    }

    public class InputField : MonoBehaviour
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        public string text = "";
        public OnChangeEvent onValueChanged;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }
}
