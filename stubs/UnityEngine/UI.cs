// Part of a plain stand-in of the Unity engine for running the game's scripts here.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public float fillAmount { get; set; } = 1;
    }

    public class Selectable : Behaviour
    {
        Image assigned;

        public Image image
        {
            get { return assigned != null ? assigned : GetComponent<Image>(); }
            set { assigned = value; }
        }
    }

    public class Button : Selectable { }

    public class ScrollRect : Behaviour
    {
        /// <summary>
        /// Stored as given in this stub; Unity derives it from the content and viewport bounds.
        /// </summary>
        public float horizontalNormalizedPosition { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
