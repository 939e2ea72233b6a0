// Stand-in for UnityMainThreadDispatcher: runs actions queued from any thread on the main thread's next Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    static UnityMainThreadDispatcher instance;
    readonly Queue<Action> queue = new Queue<Action>();

    /// <summary>The dispatcher in the scene; throws when there is none, as the original does.</summary>
    public static UnityMainThreadDispatcher Instance()
    {
        if (instance == null)
            throw new Exception("UnityMainThreadDispatcher could not find the UnityMainThreadDispatcher object. Please ensure you have added it to your scene.");
        return instance;
    }

    public void Enqueue(Action action)
    {
        lock (queue) queue.Enqueue(action);
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    private void Update()
    {
        // Runs what was queued before this frame; actions queued meanwhile wait for the next Update.
        int count;
        lock (queue) count = queue.Count;
        for (int i = 0; i < count; i++)
        {
            Action action;
            lock (queue) action = queue.Dequeue();
            action();
        }
    }

    private void OnDestroy()
    {
        if (instance == this) instance = null;
    }
}
