// The scene's part of an animator clip: the trigger that starts the clip (the animator controller's
// transition, which takes the trigger) and the clip's animation events, which call their methods by name
// on the animator's object at their times. The engine stand-in's Animator runs no clips, so the scene
// builder places this beside an animator whose clip has events. A disabled animator stops its clip.
using System.Reflection;
using UnityEngine;

public class ClipEvents : MonoBehaviour
{
    public Animator anim;
    public string trigger;
    public (float time, string method)[] events;
    float clipTime = -1f;

    void Update()
    {
        if (!anim.enabled) return;
        if (clipTime < 0f)
        {
            if (!anim.GetBool(trigger)) return;
            anim.ResetTrigger(trigger);
            clipTime = 0f;
            return;
        }
        float before = clipTime;
        clipTime += Time.deltaTime;
        foreach (var e in events)
            if (e.time > before && e.time <= clipTime)
                foreach (MonoBehaviour b in anim.GetComponents<MonoBehaviour>())
                    b.GetType().GetMethod(e.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)?.Invoke(b, null);
    }
}
