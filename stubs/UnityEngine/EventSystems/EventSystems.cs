// Stand-in for UnityEngine.EventSystems (Unity UI): the pointer and drag handlers, their event data, EventTrigger and UIBehaviour.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }

        /// <summary>
        /// Always null in this stub; Unity gives the camera of the raycaster that caught the press,
        /// which is null for overlay canvases.
        /// </summary>
        public Camera pressEventCamera => null;
    }

    public enum EventTriggerType
    {
        /// <summary>
        /// Unity's EventTriggerType has many more values, and its EventTrigger answers each of
        /// them; this stub has only PointerUp.
        /// </summary>
        PointerUp
    }

    // Each event runs the callbacks of the entries for its type.
    public class EventTrigger : MonoBehaviour, IPointerUpHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Run(EventTriggerType id, BaseEventData data)
        {
            foreach (var entry in triggers.ToArray())
            {
                if (entry.eventID == id)
                {
                    entry.callback.Invoke(data);
                }
            }
        }

        public void OnPointerUp(PointerEventData eventData) => Run(EventTriggerType.PointerUp, eventData);
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
