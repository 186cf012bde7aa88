// Stand-in for NGUI's EventDelegate: a serializable (target, method name, bound arguments) call.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    [System.Serializable]
    public class Parameter
    {
        public Object obj;
        public System.Type expectedType;
    }

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters = new Parameter[0];

    public EventDelegate() { }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
        MethodInfo m = FindMethod();
        if (m == null) return;
        ParameterInfo[] ps = m.GetParameters();
        parameters = new Parameter[ps.Length];
        for (int i = 0; i < ps.Length; i++)
            parameters[i] = new Parameter { expectedType = ps[i].ParameterType };
    }

    // The engine's message lookup: most-derived declaration first, so a method hidden with `new` wins.
    MethodInfo FindMethod()
    {
        if ((object)target == null || string.IsNullOrEmpty(methodName)) return null;
        return MonoBehaviour.FindMethod(target.GetType(), methodName);
    }

    public void Execute()
    {
        if (target == null) return;
        MethodInfo m = FindMethod();
        if (m == null) return;
        int n = m.GetParameters().Length;
        object[] args = new object[n];
        for (int i = 0; i < n && parameters != null && i < parameters.Length; i++)
            args[i] = parameters[i] != null ? parameters[i].obj : null;
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
    }

    /// <summary>
    /// Unlike NGUI's EventDelegate, this stub has no oneShot flag, so every delegate stays in the
    /// list after it runs.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in new List<EventDelegate>(list))
            if (d != null) d.Execute();
    }
}
