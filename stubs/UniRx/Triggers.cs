// Stand-in for UniRx.Triggers: pointer and disable events as observables, through trigger components added to the object.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public class ObservablePointerDownTrigger : MonoBehaviour, IPointerDownHandler
    {
        Subject<PointerEventData> subject;

        internal IObservable<PointerEventData> Events => subject ??= new Subject<PointerEventData>();

        public void OnPointerDown(PointerEventData eventData) => subject?.OnNext(eventData);
    }

    public class ObservablePointerUpTrigger : MonoBehaviour, IPointerUpHandler
    {
        Subject<PointerEventData> subject;

        internal IObservable<PointerEventData> Events => subject ??= new Subject<PointerEventData>();

        public void OnPointerUp(PointerEventData eventData) => subject?.OnNext(eventData);
    }

    public class ObservableDisableTrigger : MonoBehaviour
    {
        Subject<Unit> subject;

        internal IObservable<Unit> Events => subject ??= new Subject<Unit>();

        void OnDisable() => subject?.OnNext(Unit.Default);

        // A destroyed object also ends whatever waits for its disabling.
        void OnDestroy()
        {
            subject?.OnNext(Unit.Default);
            subject?.OnCompleted();
        }
    }

    public static class ObservableTriggerExtensions
    {
        static T Trigger<T>(GameObject go) where T : MonoBehaviour
        {
            var trigger = go.GetComponent<T>();
            if (trigger == null)
            {
                trigger = go.AddComponent<T>();
            }
            return trigger;
        }

        /// <summary>
        /// A null component throws here, while UniRx's trigger extensions give an empty observable
        /// for a null component or object; the same holds for the methods below.
        /// </summary>
        public static IObservable<PointerEventData> OnPointerDownAsObservable(this Component component) =>
            Trigger<ObservablePointerDownTrigger>(component.gameObject).Events;

        public static IObservable<PointerEventData> OnPointerUpAsObservable(this Component component) =>
            Trigger<ObservablePointerUpTrigger>(component.gameObject).Events;

        public static IObservable<Unit> OnDisableAsObservable(this Component component) =>
            Trigger<ObservableDisableTrigger>(component.gameObject).Events;

        public static IObservable<Unit> OnDisableAsObservable(this GameObject gameObject) =>
            Trigger<ObservableDisableTrigger>(gameObject).Events;
    }
}
