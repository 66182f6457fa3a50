// Stand-in for UniRx: Subject, IntReactiveProperty and Unit, handing on to System.Reactive's subjects.
using System;
using System.Reactive.Subjects;

namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        readonly System.Reactive.Subjects.Subject<T> inner = new System.Reactive.Subjects.Subject<T>();

        public void OnNext(T value) => inner.OnNext(value);
        public void OnError(Exception error) => inner.OnError(error);
        public void OnCompleted() => inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
    }

    // Gives its value on subscribe and on each change.
    public class IntReactiveProperty : IObservable<int>
    {
        readonly BehaviorSubject<int> inner;

        public IntReactiveProperty() : this(0)
        {
        }

        public IntReactiveProperty(int initialValue) => inner = new BehaviorSubject<int>(initialValue);

        /// <summary>
        /// Unlike UniRx's ReactiveProperty, this stub has no SetValueAndForceNotify to send an
        /// unchanged value and no Dispose to complete the subscribers.
        /// </summary>
        public int Value
        {
            get => inner.Value;
            set
            {
                if (inner.Value != value)
                {
                    inner.OnNext(value);
                }
            }
        }

        public IDisposable Subscribe(IObserver<int> observer) => inner.Subscribe(observer);
    }
}
