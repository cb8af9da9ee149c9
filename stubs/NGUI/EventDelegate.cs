// Stand-in for NGUI's EventDelegate (written from the game's callers): a method of a MonoBehaviour, named, with
// bound arguments, called by reflection (private methods too).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class EventDelegate
{
    [Serializable]
    public class Parameter
    {
        public Object obj;
        public Type expectedType = typeof(void);
    }

    // Plain fields, so that the engine's cloning remaps the target and the argument objects.
    MonoBehaviour mTarget;
    string mMethodName;
    Parameter[] mParameters;

    public EventDelegate() { }
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
        SizeParameters();
    }

    public MonoBehaviour target { get { return mTarget; } set { mTarget = value; SizeParameters(); } }
    public string methodName { get { return mMethodName; } set { mMethodName = value; SizeParameters(); } }
    public Parameter[] parameters { get { return mParameters; } }

    const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    MethodInfo FindMethod()
    {
        if (ReferenceEquals(mTarget, null) || string.IsNullOrEmpty(mMethodName)) return null;
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(Flags))
                if (m.Name == mMethodName) return m;
        return null;
    }

    /// <summary>Once target and method are both known, one Parameter per argument of the method.</summary>
    void SizeParameters()
    {
        MethodInfo m = FindMethod();
        if (m == null) return;
        ParameterInfo[] infos = m.GetParameters();
        mParameters = new Parameter[infos.Length];
        for (int i = 0; i < infos.Length; i++) mParameters[i] = new Parameter { expectedType = infos[i].ParameterType };
    }

    /// <summary>Calls the method with the bound arguments; false if there is nothing to call.</summary>
    public bool Execute()
    {
        if (mTarget == null) return false;
        MethodInfo m = FindMethod();
        if (m == null)
        {
            Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
            return false;
        }
        ParameterInfo[] infos = m.GetParameters();
        object[] args = new object[infos.Length];
        for (int i = 0; i < infos.Length; i++)
        {
            Object value = mParameters != null && i < mParameters.Length && mParameters[i] != null ? mParameters[i].obj : null;
            args[i] = Argument(value, infos[i].ParameterType);
        }
        try { m.Invoke(mTarget, args); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        catch (ArgumentException e) { Debug.LogException(e); }
        return true;
    }

    static object Argument(Object value, Type type)
    {
        if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type.IsInstanceOfType(value)) return value;
        if (type == typeof(GameObject) && value is Component c) return c.gameObject;
        if (typeof(Component).IsAssignableFrom(type) && value is GameObject go) return go.GetComponent(type);
        return value;
    }

    /// <summary>Runs every delegate of the list (a copy, so a handler may change the list).</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
            if (d != null) d.Execute();
    }

    public override string ToString()
    {
        return (ReferenceEquals(mTarget, null) ? "null" : mTarget.GetType().Name) + "." + mMethodName;
    }
}
