// Helpers the scene builders use to make objects the way a Unity scene holds them. As in a scene, an
// object gets all its components and field values before any Awake runs: objects are made inactive
// and Finish() activates them in the order they were made (except those kept hidden).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GenericUI;
using UnityEngine;
using UnityEngine.UI;

static class Build
{
    static readonly List<GameObject> made = new List<GameObject>();
    static readonly HashSet<GameObject> hidden = new HashSet<GameObject>();
    static Transform prefabs;

    /// <summary>A new object under parent (null: a root), with the given components added in order.</summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        if (parent != null) g.transform.SetParent(parent, false);
        foreach (Type t in components) g.AddComponent(t);
        made.Add(g);
        return g;
    }

    /// <summary>A UI object: its transform is a RectTransform.</summary>
    public static GameObject UI(string name, Transform parent, params Type[] components)
    {
        GameObject g = Make(name, parent);
        g.AddComponent<RectTransform>();
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    /// <summary>Keeps an object inactive when the scene starts, as a hidden panel is.</summary>
    public static GameObject Hidden(GameObject g) { hidden.Add(g); return g; }

    /// <summary>A prefab: an object that scripts copy with Instantiate. It waits under an inactive root.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        if (prefabs == null) prefabs = Hidden(Make("Prefabs", null)).transform;
        return Make(name, prefabs, components);
    }

    /// <summary>Activates what the builder made, in the order it was made, so each Awake sees its fields set.</summary>
    public static void Finish()
    {
        foreach (GameObject g in made)
            foreach (Component c in g.GetComponents<Component>()) Defaults(c);
        foreach (GameObject g in made) if (!hidden.Contains(g)) g.SetActive(true);
        made.Clear();
        hidden.Clear();
        prefabs = null;
    }

    /// <summary>As Unity's scene loading does, a serialized field left unset holds an empty array, list,
    /// string or [Serializable] object rather than null.</summary>
    static void Defaults(object target)
    {
        for (Type t = target.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.GetValue(target) != null || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsNotSerialized) continue;
                Type ft = f.FieldType;
                if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft == typeof(string)) f.SetValue(target, "");
                else if (ft == typeof(AnimationCurve)) f.SetValue(target, new AnimationCurve());
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)
                    || ft.IsSerializable && !ft.IsAbstract && !typeof(Delegate).IsAssignableFrom(ft) && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(target, Activator.CreateInstance(ft));
            }
    }

    /// <summary>Sets a field or property of a component by name, as the scene's inspector values would.</summary>
    public static T Set<T>(this T target, string member, object value)
    {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(member, all);
            if (f != null) { f.SetValue(target, value); return target; }
            PropertyInfo p = t.GetProperty(member, all);
            if (p != null) { p.SetValue(target, value); return target; }
        }
        throw new MissingMemberException(target.GetType().Name, member);
    }

    /// <summary>The first component of that type in the scene being built, active or not.</summary>
    public static T Find<T>() { return Engine.AllObjects().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null); }

    /// <summary>A panel that fades in and out, hidden until a script shows it.</summary>
    public static GenericUIPanel Panel(string name, Transform parent)
    {
        GenericUIPanel panel = UI(name, parent, typeof(GenericUIPanel), typeof(PanelElementAlpha)).GetComponent<GenericUIPanel>();
        panel.defaultActiveState = false;
        panel.activations = new GenericUIBase[0];
        panel.GetComponent<PanelElementAlpha>().tweenSeconds = 0.5f;
        return panel;
    }

    /// <summary>A text whose value comes from the language file by key.</summary>
    public static Text Label(string name, Transform parent, string key)
    {
        GameObject g = UI(name, parent, typeof(Text), typeof(LocalisedText));
        g.GetComponent<LocalisedText>().key = key;
        return g.GetComponent<Text>();
    }

    /// <summary>A button with a localised label.</summary>
    public static GenericUIButton Button(string name, Transform parent, string key)
    {
        GameObject g = UI(name, parent, typeof(UnityEngine.UI.Button), typeof(GenericUIButton));
        Label("Text", g.transform, key);
        return g.GetComponent<GenericUIButton>();
    }

    /// <summary>A toggle with its ToggleControl and a localised label.</summary>
    public static GenericUIToggle Toggle(string name, Transform parent, string key, bool on)
    {
        GameObject g = UI(name, parent, typeof(UnityEngine.UI.Toggle), typeof(GenericUIToggle), typeof(ToggleControl));
        g.GetComponent<UnityEngine.UI.Toggle>().isOn = on;
        g.GetComponent<ToggleControl>().isON = on;
        Label("Label", g.transform, key);
        return g.GetComponent<GenericUIToggle>();
    }

    /// <summary>The language toggles in Langs order, in one group on the panel; none is ticked until a
    /// script ticks the language in use.</summary>
    public static GenericUIToggle[] LanguageToggles(Transform panel)
    {
        ToggleGroup group = panel.gameObject.AddComponent<ToggleGroup>();
        return new[] { "English", "French" }.Select(language =>
        {
            GameObject g = UI(language, panel, typeof(UnityEngine.UI.Toggle), typeof(GenericUIToggle));
            g.GetComponent<UnityEngine.UI.Toggle>().isOn = false;
            g.GetComponent<UnityEngine.UI.Toggle>().group = group;
            Label("Label", g.transform, "language_" + language.ToLowerInvariant());
            return g.GetComponent<GenericUIToggle>();
        }).ToArray();
    }

    /// <summary>A sound player of that kind, kept after it has played.</summary>
    public static PlaySoundChild SoundPlayer(string name, Transform parent, PlaySoundChild._Type type)
    {
        PlaySoundChild p = Make(name, parent, typeof(PlaySoundChild)).GetComponent<PlaySoundChild>();
        p.SoundType = type;
        p.SingleUse = false;
        return p;
    }

    public static GameObject Camera()
    {
        GameObject cam = Make("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }
}
