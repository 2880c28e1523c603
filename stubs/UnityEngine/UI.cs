// Stand-in for Unity's UI (UnityEngine.UI), its pointer events (UnityEngine.EventSystems) and
// UnityEngine.Events: the engine is not here; these keep what the scripts set, and the host sends
// pointer events to a handler.
using System.Linq;

namespace UnityEngine.Events
{
    // The scripts name this namespace and use nothing in it.
    internal static class Namespace { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color = Color.white; }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public void SetNativeSize() { }
    }

    public class Text : Graphic { public string text = ""; }

    public class InputField : MonoBehaviour { public string text = ""; }

    public class GraphicRaycaster : MonoBehaviour { }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true, interactable = true;
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point on the canvas plane: through the camera, or in pixels for an overlay canvas.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = cam ? cam.ScreenToWorldPoint(screenPoint) : (Vector3)screenPoint;
            worldPoint.z = rect ? rect.position.z : 0;
            return true;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    /// <summary>Host side: sends a pointer event to the handlers on an object, as the event system would.</summary>
    public static class Pointer
    {
        static PointerEventData Data(Vector2 position) => new PointerEventData { position = position };
        public static void Down(GameObject target, Vector2 position)
        {
            foreach (var h in target.components.OfType<IPointerDownHandler>().ToList()) h.OnPointerDown(Data(position));
        }
        public static void Drag(GameObject target, Vector2 position)
        {
            foreach (var h in target.components.OfType<IDragHandler>().ToList()) h.OnDrag(Data(position));
        }
        public static void Up(GameObject target, Vector2 position)
        {
            foreach (var h in target.components.OfType<IPointerUpHandler>().ToList()) h.OnPointerUp(Data(position));
        }
    }
}
