using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands the shared WebApi.Client to queued actions one at a time: the next action runs only once
/// every request of the one before has been answered, so API calls never overlap.
/// </summary>
public class RpcQueue : MonoBehaviour
{
    private LinkedList<Action<object>> queue_ = new LinkedList<Action<object>>();
    private bool isStarting_;

    /// <summary>
    /// Runs after everything queued before it.
    /// </summary>
    public void sequential(Action<object> func)
    {
        queue_.AddLast(func);
    }

    /// <summary>
    /// Queued like sequential; the client itself resends on timeouts and lost connections.
    /// </summary>
    public void reliable(Action<object> func)
    {
        queue_.AddLast(func);
    }

    /// <summary>
    /// Runs before everything already queued (the server list must come before any API call).
    /// </summary>
    public void predicable(Action<object> func)
    {
        queue_.AddFirst(func);
    }

    void Update()
    {
        // An action may start its request a frame late, so the client is read one frame after it.
        if (isStarting_)
        {
            isStarting_ = false;
            return;
        }

        var client = ServiceLocator<WebApi.Client>.Instance;
        if (queue_.Count == 0 || client.IsRunning)
        {
            return;
        }

        var func = queue_.First.Value;
        queue_.RemoveFirst();
        isStarting_ = true;
        func(client);
    }
}
