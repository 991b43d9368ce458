/*
 * Pools the Launcher children of launcherParent tagged SeedThrow, running MStart on each, and
 * hands out the first one not marked active.
 */
using UnityEngine;

public class SeedThrowManager : MonoBehaviour {

    Launcher[] Launchers;
    public Transform launcherParent;

    internal void MStart()
    {
        FindLaunchers();
    }

    private void FindLaunchers()
    {
        int next = 0;

        // Sized to all children, so untagged ones leave null slots at the end.
        // FindAvailableLauncher skips those slots and returns null when every launcher is active.
        Launchers = new Launcher[launcherParent.childCount];

        foreach (Transform child in launcherParent)
        {
            if (child.tag =="SeedThrow")
            {
                Launchers[next] = child.GetComponent<Launcher>();
                Launchers[next].MStart();
                next++;
            }
        }
    }

    internal Launcher FindAvailableLauncher()
    {
        for (int i = 0; i < Launchers.Length; i++)
        {
            if (Launchers[i] != null && !Launchers[i].isActive)
            {
                return Launchers[i];
            }
        }
        return null;
    }
}
