// Stand-in for UniRx's UniRx.Observable (frame sources): EveryUpdate, EveryLateUpdate, NextFrame, TimerFrame,
// IntervalFrame, DelayFrame, ThrottleFrame, ThrottleFirstFrame, ObserveEveryValueChanged, driven by the Unity
// stand-in's frame loop (UnityEngine.EngineLoop) on the main thread.
using System;
using UnityEngine;

namespace UniRx
{
    public static partial class Observable
    {
        // Runs tick at every Update (or LateUpdate / end of frame) until the result is disposed; what it throws is logged.
        internal static IDisposable OnTick(FrameCountType type, Action tick, bool late = false)
        {
            var cancel = new BooleanDisposable();
            Action handler = () =>
            {
                if (cancel.IsDisposed) return;
                try { tick(); } catch (Exception e) { Debug.LogException(e); }
            };
            // Any FrameCountType other than EndOfFrame is run at Update in this stub, whereas
            // UniRx runs a FixedUpdate count in FixedUpdate.
            if (late) EngineLoop.LateUpdated += handler;
            else if (type == FrameCountType.EndOfFrame) EngineLoop.EndOfFrame += handler;
            else EngineLoop.Updated += handler;
            return new CompositeDisposable(cancel, Disposable.Create(() =>
            {
                if (late) EngineLoop.LateUpdated -= handler;
                else if (type == FrameCountType.EndOfFrame) EngineLoop.EndOfFrame -= handler;
                else EngineLoop.Updated -= handler;
            }));
        }

        // Runs action once, at the first tick at least `frames` frames after now (frames 0: the next tick).
        internal static IDisposable AfterFrames(int frames, FrameCountType type, Action action)
        {
            int due = Time.frameCount + frames;
            var d = new SingleAssignmentDisposable();
            d.Disposable = OnTick(type, () =>
            {
                if (Time.frameCount < due) return;
                d.Dispose();
                action();
            });
            return d;
        }

        static IObservable<long> Ticks(FrameCountType type, bool late)
        {
            return Create<long>(o =>
            {
                long count = 0;
                return OnTick(type, () => o.OnNext(count++), late);
            });
        }

        public static IObservable<long> EveryUpdate() { return Ticks(FrameCountType.Update, false); }

        public static IObservable<long> EveryLateUpdate() { return Ticks(FrameCountType.Update, true); }

        public static IObservable<Unit> NextFrame(FrameCountType frameCountType = FrameCountType.Update)
        {
            return Create<Unit>(o => AfterFrames(1, frameCountType, () => { o.OnNext(Unit.Default); o.OnCompleted(); }));
        }

        public static IObservable<long> TimerFrame(int dueTimeFrameCount, FrameCountType frameCountType = FrameCountType.Update)
        {
            return Create<long>(o => AfterFrames(dueTimeFrameCount, frameCountType, () => { o.OnNext(0); o.OnCompleted(); }));
        }

        public static IObservable<long> IntervalFrame(int intervalFrameCount, FrameCountType frameCountType = FrameCountType.Update)
        {
            return Create<long>(o =>
            {
                long count = 0;
                int next = Time.frameCount + intervalFrameCount;
                return OnTick(frameCountType, () =>
                {
                    if (Time.frameCount < next) return;
                    next = Time.frameCount + intervalFrameCount;
                    o.OnNext(count++);
                });
            });
        }

        public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType = FrameCountType.Update)
        {
            return Create<T>(o =>
            {
                var group = new CompositeDisposable();
                group.Add(source.Subscribe(
                    x => group.Add(AfterFrames(frameCount, frameCountType, () => o.OnNext(x))),
                    o.OnError,
                    () => group.Add(AfterFrames(frameCount, frameCountType, o.OnCompleted))));
                return group;
            });
        }

        // Passes a value on once `quiet` (which runs its action after the quiet span) ends with no newer value.
        internal static IObservable<T> Debounce<T>(IObservable<T> source, Func<Action, IDisposable> quiet)
        {
            return Create<T>(o =>
            {
                var timer = new SerialDisposable();
                bool has = false;
                T last = default(T);
                var d = source.Subscribe(x =>
                {
                    has = true;
                    last = x;
                    timer.Disposable = quiet(() => { has = false; o.OnNext(last); });
                }, o.OnError, () =>
                {
                    timer.Dispose();
                    if (has) o.OnNext(last);
                    o.OnCompleted();
                });
                return new CompositeDisposable(timer, d);
            });
        }

        public static IObservable<T> ThrottleFrame<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType = FrameCountType.Update)
        {
            return Debounce(source, action => AfterFrames(frameCount, frameCountType, action));
        }

        public static IObservable<T> ThrottleFirstFrame<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType = FrameCountType.Update)
        {
            return Create<T>(o =>
            {
                int open = int.MinValue;
                return source.Subscribe(x =>
                {
                    if (Time.frameCount < open) return;
                    open = Time.frameCount + frameCount;
                    o.OnNext(x);
                }, o.OnError, o.OnCompleted);
            });
        }

        // The current value at once, then each change seen at an Update; ends when a destroyed Unity object is watched.
        public static IObservable<P> ObserveEveryValueChanged<S, P>(this S source, Func<S, P> propertySelector) where S : class
        {
            return Create<P>(o =>
            {
                P last = propertySelector(source);
                o.OnNext(last);
                return OnTick(FrameCountType.Update, () =>
                {
                    var unityObject = source as UnityEngine.Object;
                    // A source that is not a Unity object is held by a strong reference here, so
                    // unless it is null the stream never ends; UniRx holds such an object by a
                    // weak reference and completes once it has been collected.
                    if ((object)unityObject != null ? unityObject == null : source == null) { o.OnCompleted(); return; }
                    var current = propertySelector(source);
                    if (System.Collections.Generic.EqualityComparer<P>.Default.Equals(last, current)) return;
                    last = current;
                    o.OnNext(current);
                });
            });
        }
    }
}
