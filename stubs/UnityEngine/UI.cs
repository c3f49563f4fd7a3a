// Stand-in of Unity's UI, event system and tile packages (not Unity's code): only what the
// scripts call. Nothing is drawn; a graphic is hit where its RectTransform holds the point.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        /// <summary>Placeholder sprites have no pixels, so the size stays as it is.</summary>
        public void SetNativeSize()
        {
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            onClick.Invoke();
        }

        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        void OnEnable()
        {
            current = this;
        }

        /// <summary>The shown graphics under the pointer.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (Graphic g in Host.FindObjectsOfType<Graphic>())
            {
                RectTransform rect = g.transform as RectTransform;
                if (g.enabled && rect != null && rect.Holds(eventData.position))
                    raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject
    {
    }
}

namespace UnityEngine
{
    /// <summary>The rule tile that HexagonalRuleTile&lt;T&gt; derives from; its rules compare neighbours of this type.</summary>
    public class HexagonalRuleTile : Tilemaps.TileBase
    {
        public virtual Type m_NeighborType { get { return typeof(HexagonalRuleTile); } }
    }
}
