using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The trail of the player's last UI actions, kept for error reports.
/// </summary>
public class GameBreadCrumbs
{
    public static GameBreadCrumbs _crumbs = new GameBreadCrumbs();

    const int maxCrumbs = 20;
    readonly Queue<string> crumbs = new Queue<string>();

    public void AddCrumb(string crumb)
    {
        if (crumbs.Count == maxCrumbs)
            crumbs.Dequeue();
        crumbs.Enqueue(Time.time.ToString("0.00") + " " + crumb);
    }
}
