/*
 * Dispatches an event object to registered instances by reflection. Each instance's concrete type
 * gets a Handler that maps a parameter type to a one-argument void method declared on that type,
 * and post calls, for every still-registered instance, the method whose parameter type equals the
 * event's run-time type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

/// <summary>
/// イベントバス。
/// </summary>
public class EventBus
{
    /// <summary>
    /// One Handler per concrete type, built on the first register and kept even after every
    /// instance of that type is unregistered.
    /// </summary>
    private Dictionary<Type, Handler> cache_ = new Dictionary<Type, Handler>();
    private List<object> instances_ = new List<object>();
    
    public EventBus()
    {
    }

    /// <summary>
    /// イベントの購読を開始する
    /// </summary>
    public void register(object inst)
    {
        if (inst == null)
        {
            throw new Exception("instance is null");
        }

        Type type = inst.GetType();
        if (cache_.ContainsKey(type) == false)
        {
            cache_.Add(type, new Handler(type));
        }

        // There is no duplicate check: registering the same object twice makes it receive each
        // event twice, and each unregister removes one entry.
        instances_.Add(inst);
    }

    /// <summary>
    /// イベントの購読を解除する
    /// </summary>
    public void unregister(object inst)
    {
        if (inst == null)
        {
            throw new Exception("instance is null");
        }

        instances_.Remove(inst);
    }

    /// <summary>
    /// イベントを発火する
    /// </summary>
    public void post(object param)
    {
        // The snapshot lets handlers register or unregister during dispatch without breaking the
        // loop; walking it backwards delivers to the most recently registered instance first.
        var snapshot = instances_.ToArray();
        int endIndex = snapshot.Length - 1;

        for (int i = endIndex; i >= 0; i--)
        {
            var inst = snapshot[i];
            // Skips instances unregistered by an earlier handler in this same post; instances
            // registered during it wait for the next post.
            if (instances_.Contains(inst) == false)
            {
                continue;
            }

            Type instType = inst.GetType();

            Handler handler;
            if (cache_.TryGetValue(instType, out handler) == false)
            {
                continue;
            }

            handler.invoke(inst, param);
        }
    }

    /// <summary>
    /// Busハンドラ
    /// </summary>
    private class Handler
    {
        private Dictionary<Type, MethodInfo> cache_;

        public Handler(Type type)
        {
            setup(type);
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        private void setup(Type type)
        {
            // Finds only methods declared on the type itself, so handlers inherited from a base
            // class are missed, and IsSpecialName drops property setters and similar accessors;
            // when several methods take the same parameter type, only the first one returned is
            // kept.
            cache_ = type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Select(i => i)
                .Where(i => !i.IsSpecialName && i.GetParameters().Length == 1 && i.ReturnType.Equals(typeof(void)))
                .GroupBy(i => i.GetParameters()[0].ParameterType)
                .ToDictionary(g => g.Key, g => g.First());
        }

        /// <summary>
        /// イベント呼び出し
        /// </summary>
        public void invoke(object inst, object param)
        {
            // Throws before the lookup, so a null event raises even for instances that have no
            // handlers.
            if (param == null)
            {
                throw new Exception("parameter is null");
            }

            if (cache_ == null || cache_.Count == 0)
            {
                return;
            }

            MethodInfo method;
            // The lookup uses the exact run-time type, so a method taking a base class or an
            // interface never matches a derived event.
            if (cache_.TryGetValue(param.GetType(), out method) == false)
            {
                return;
            }

            method.Invoke(inst, new object[] { param });
        }
    }
}
