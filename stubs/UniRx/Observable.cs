// Stand-in for UniRx: the Observable operators the scripts call and Subscribe, handing on to System.Reactive.Linq.
using System;
using System.Reactive.Concurrency;
using UnityEngine;
using UniRx.Triggers;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<T> Merge<T>(params IObservable<T>[] sources) => Rx.Merge(Scheduler.Immediate, sources);

        public static IObservable<T> Concat<T>(params IObservable<T>[] sources) => Rx.Concat(sources);

        public static IObservable<T> Return<T>(T value) => Rx.Return(value, Scheduler.Immediate);

        // Counts the engine's fixed steps, after the scripts' FixedUpdate.
        public static IObservable<long> EveryFixedUpdate() => Rx.Create<long>(observer =>
        {
            // Values come after the bodies' step here, while UniRx in Unity sends them from its
            // dispatcher's own FixedUpdate, before the physics step.
            long n = 0;
            Action step = () => observer.OnNext(n++);
            Engine.OnFixedUpdate += step;
            return () => Engine.OnFixedUpdate -= step;
        });

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) => Rx.Select(source, selector);

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);

        public static IObservable<T> StartWith<T>(this IObservable<T> source, T value) => Rx.StartWith(source, Scheduler.Immediate, value);

        public static IObservable<T> Switch<T>(this IObservable<IObservable<T>> sources) => Rx.Switch(sources);

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => Rx.DistinctUntilChanged(source);

        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) => Rx.TakeUntil(source, other);

        public static IObservable<T> First<T>(this IObservable<T> source) => Rx.FirstAsync(source);

        // Ends when the component's object is disabled or destroyed.
        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component target) =>
            Rx.TakeUntil(source, target.OnDisableAsObservable());
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            global::System.ObservableExtensions.Subscribe(source, onNext);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) =>
            global::System.ObservableExtensions.Subscribe(source, onNext, onError, onCompleted);
    }
}
