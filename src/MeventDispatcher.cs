using System.Collections.Generic;

/// <summary>
/// Delivers events to every listener in the order they were added. An event dispatched while
/// another is being delivered waits until that one is done, unless it is sent immediately.
/// </summary>
public class MeventDispatcher<T>
{
    public static readonly MeventDispatcher<T> Instance = new MeventDispatcher<T>();

    private readonly List<IMeventListener<T>> listeners = new List<IMeventListener<T>>();
    private readonly Queue<T> queue = new Queue<T>();
    private bool dispatching;

    public void AddListener(IMeventListener<T> listener)
    {
        listeners.Add(listener);
    }

    public void RemoveListener(IMeventListener<T> listener)
    {
        listeners.Remove(listener);
    }

    public void DispatchMevent(T mevent, bool immediate = false)
    {
        if (dispatching && !immediate)
        {
            queue.Enqueue(mevent);
            return;
        }

        bool outer = !dispatching;
        dispatching = true;
        try
        {
            Deliver(mevent);
            while (outer && queue.Count > 0)
            {
                Deliver(queue.Dequeue());
            }
        }
        finally
        {
            dispatching = !outer;
        }
    }

    /// <summary>
    /// Works on a copy, so listeners may be added meanwhile.
    /// </summary>
    private void Deliver(T mevent)
    {
        foreach (IMeventListener<T> listener in listeners.ToArray())
        {
            listener.OnMevent(mevent);
        }
    }
}
