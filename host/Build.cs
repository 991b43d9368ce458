// Small helpers the scene builders use to make objects the way the Unity scenes hold them.
using System;
using UnityEngine;

static class Build
{
    /// <summary>A new object under parent (null: a root), with the given components added in order.</summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    /// <summary>An object that starts inactive, as a hidden panel or a prefab does.</summary>
    public static GameObject Hidden(GameObject g) { g.SetActive(false); return g; }

    /// <summary>Sets a field or property of a script by name, as the scene's inspector values would.</summary>
    public static T Set<T>(this T target, string member, object value)
    {
        const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(member, all | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return target; }
            var p = t.GetProperty(member, all | System.Reflection.BindingFlags.DeclaredOnly);
            if (p != null) { p.SetValue(target, value); return target; }
        }
        throw new MissingMemberException(target.GetType().Name, member);
    }

    public static GameObject Camera()
    {
        GameObject cam = Make("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }
}
