using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs work on a worker thread and hands results back to the main thread, where Unity objects may
/// be touched. Makes its own GameObject, kept across scenes, on first use from the main thread.
/// </summary>
public class Loom : MonoBehaviour
{
    private static Loom current;
    private static readonly List<Action> queue = new List<Action>();
    private static readonly List<Thread> workers = new List<Thread>();

    private static void Initialize()
    {
        if (current == null)
        {
            var go = new GameObject("Loom");
            DontDestroyOnLoad(go);
            current = go.AddComponent<Loom>();
        }
    }

    public static void RunAsync(Action action)
    {
        Initialize();
        var thread = new Thread(() => action());
        lock (workers)
        {
            workers.Add(thread);
        }
        thread.Start();
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (queue)
        {
            queue.Add(action);
        }
    }

    private void Update()
    {
        // Workers started before this frame finish first, so their results land on a known frame.
        Thread[] started;
        lock (workers)
        {
            started = workers.ToArray();
            workers.Clear();
        }
        foreach (var thread in started)
        {
            thread.Join();
        }
        Action[] actions;
        lock (queue)
        {
            actions = queue.ToArray();
            queue.Clear();
        }
        foreach (var action in actions)
        {
            action();
        }
    }
}
