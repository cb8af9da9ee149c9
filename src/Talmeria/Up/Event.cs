/*
 * Singleton event hub keyed by any object. It keeps parameterless Action listeners apart from
 * EventCallback listeners that take a params object array, each kind in a persistent map and a
 * one-shot map. Registering combines delegates per key. Notifying invokes the persistent chain
 * first, then the one-shot chain, which is removed afterwards. Removing a listener drops the key
 * once its chain becomes empty.
 */
using System;
using System.Collections.Generic;
namespace Talmeria.Up
{
public class Event : Singleton<Event>
{
    public delegate void EventCallback(params object[] data);

    Dictionary<object, Action> VoidEventMap = new Dictionary<object, Action>();
    Dictionary<object, Action> VoidEventMapOnce = new Dictionary<object, Action>();
    /// <summary>
    /// A call with only a key binds to this overload rather than the params one. EventCallback
    /// listeners therefore run only when at least one data argument or an explicit array is passed.
    /// </summary>
    public void NotifyObservers(object event_)
    {
        if (VoidEventMap.ContainsKey(event_))
        {
            VoidEventMap[event_].Invoke();
        }
        if (VoidEventMapOnce.ContainsKey(event_))
        {
            VoidEventMapOnce[event_].Invoke();
            VoidEventMapOnce.Remove(event_);
        }
    }


    /// <summary>
    /// The same observer registered twice is combined twice and runs twice per notification. Each
    /// RemoveObserver call takes off one copy.
    /// </summary>
    public void RegisterObserver(object event_, Action observer, bool onceFlag = false)
    {
        if (onceFlag)
        {
            // 注意这里不能像下面的MultiObjEvent一样注册既VoidEvent又VoidEventOnce事件
            if (!VoidEventMapOnce.ContainsKey(event_))
            {
                VoidEventMapOnce.Add(event_, observer);
            }
            else
            {
                VoidEventMapOnce[event_] += observer;
            }
        }
        else
        {
            if (!VoidEventMap.ContainsKey(event_))
            {
                VoidEventMap.Add(event_, observer);
            }
            else
            {
                VoidEventMap[event_] += observer;
            }
        }
    }

    public void RemoveObserver(object event_, Action observer)
    {
        if (VoidEventMap.ContainsKey(event_))
        {
            VoidEventMap[event_] -= observer;
            // Delegate subtraction yields null once the last listener is gone, and that is the
            // signal to drop the key.
            if (VoidEventMap[event_] == null)
            {
                VoidEventMap.Remove(event_);
            }
        }
        // Removal checks both maps, so one call takes the observer out of the persistent and
        // one-shot chains alike.
        if (VoidEventMapOnce.ContainsKey(event_))
        {
            VoidEventMapOnce[event_] -= observer;
            if (VoidEventMapOnce[event_] == null)
            {
                VoidEventMapOnce.Remove(event_);
            }
        }
    }
    Dictionary<object, EventCallback> MultyObjEventMap = new Dictionary<object, EventCallback>();
    public void NotifyObservers(object event_, params object[] data)
    {
        if (MultyObjEventMap.ContainsKey(event_))
        {
            // The data array is passed on as is, so a caller passing null data gives listeners a
            // null array.
            MultyObjEventMap[event_](data);
        }

        if (MultyObjEventMapOnce.ContainsKey(event_))
        {
            MultyObjEventMapOnce[event_](data);
            MultyObjEventMapOnce.Remove(event_);
        }
    }



    Dictionary<object, EventCallback> MultyObjEventMapOnce = new Dictionary<object, EventCallback>();
    public void RegisterObserver(object event_, EventCallback observer, bool onceFlag = false)
    {
        if (onceFlag)
        {
            if (!MultyObjEventMapOnce.ContainsKey(event_))
            {
                MultyObjEventMapOnce.Add(event_, observer);
            }
            else
            {
                MultyObjEventMapOnce[event_] += observer;
            }
        }
        else
        {
            if (!MultyObjEventMap.ContainsKey(event_))
            {
                MultyObjEventMap.Add(event_, observer);
            }
            else
            {
                MultyObjEventMap[event_] += observer;
            }
        }
    }
    public void RemoveObserver(object event_, EventCallback observer)
    {
        if (MultyObjEventMap.ContainsKey(event_))
        {
            MultyObjEventMap[event_] -= observer;
            if (MultyObjEventMap[event_] == null)
            {
                MultyObjEventMap.Remove(event_);
            }
        }

        if (MultyObjEventMapOnce.ContainsKey(event_))
        {
            MultyObjEventMapOnce[event_] -= observer;
            if (MultyObjEventMapOnce[event_] == null)
            {
                MultyObjEventMapOnce.Remove(event_);
            }
        }
    }
}
}
