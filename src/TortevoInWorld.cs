/*
 * Controls the menu-world character and its flowers. At start it takes one TortevoFlowerInMenu
 * from each child of flowerParent. On a win it shows the activated flowers and then launches those
 * still on the horn to flowerNewParent in four timed waves. Five seconds later it returns all of
 * them to flowerParent. Won and Lost close the eyes and reopen them after three or five seconds
 * through a name-based Invoke.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TortevoInWorld : TORTEVO
{
    public Transform flowerParent;
    public Transform flowerNewParent;
    private TortevoFlowerInMenu[] flowers;
    /// <summary>
    /// Number of waves in FlowerDisplay. The last wave takes every horn flower that remains.
    /// </summary>
    const int numberOfWinJumps = 4;

    internal TortevoFlowerInMenu[] Flowers
    {
        get
        {
            return flowers;
        }
    }

    protected override void MStart()
    {
        base.MStart();
        FindFlowers();
    }

    internal void WinPrepareFlowers()
    {
        ShowAllFlowers();
    }

    internal void Flower_Display()
    {
        StartCoroutine(FlowerDisplay());
    }

    protected override void SetReward()
    {
        setAchievement = true;
    }

    IEnumerator FlowerDisplay()
    {
        yield return new WaitForSeconds(0.1f);

        for(int i = 0;i < numberOfWinJumps; i++)
        {
            // i is passed by ref, but FindRandomFlowers only reads it.
            List<TortevoFlowerInMenu> currentFlowersToPick = FindRandomFlowers(ref i);
            for (int t = 0; t < currentFlowersToPick.Count; t++)
            {
                // Picked flowers that are not activated are skipped without any wait.
                if (currentFlowersToPick[t].activated)
                {
                    currentFlowersToPick[t].ActivateFromHorn();
                    yield return new WaitForSeconds(0.01f);
                    currentFlowersToPick[t].FlyOffHorn(ref flowerNewParent);
                    yield return new WaitForSeconds(0.01f);
                    yield return new WaitForEndOfFrame();
                }
            }
            yield return new WaitForSeconds(0.3f);
        }

        yield return new WaitForSeconds(5f);
        // Every flower is reset under flowerParent, including any that were never launched.
        for (int t = 0; t < flowers.Length; t++)
        {
            flowers[t].Reset(ref flowerParent);
        }

        yield return null;
    }

    private void ShowAllFlowers()
    {
        for (int t = 0; t < flowers.Length; t++)
        {
            if (flowers[t].activated)
            {
                flowers[t].ShowFlower();
            }
        }
    }

    private List<TortevoFlowerInMenu> FindRandomFlowers(ref int i)
    {
        List<TortevoFlowerInMenu> hornFlowers = new List<TortevoFlowerInMenu>();
        int size = 0;
        if (i < numberOfWinJumps - 1)
        {
            size = Mathf.RoundToInt(flowers.Length / numberOfWinJumps);
        }
        else
        {
            size = flowers.Length;
        }

        //get all flowers available on the horn
        for (int t = 0; t < flowers.Length; t++)
        {
            if (flowers[t].isOnHorn)
            {
                hornFlowers.Add(flowers[t]);
            }
        }

        // Shuffling before the list is cut makes each wave a random subset of the flowers on the
        // horn.
        StaticGameTools.Shuffle(hornFlowers);

        // Earlier waves are capped at range. The final wave, where i equals 3, keeps the whole
        // shuffled list.
        if (i < numberOfWinJumps - 1)
        {
            // Integer division happens before rounding. With 10 flowers each early wave takes at
            // most 2; with 3 flowers it takes 0 and the final wave takes all of them.
            int range = Mathf.RoundToInt(flowers.Length / numberOfWinJumps);
            if (hornFlowers.Count > range)
            {
                hornFlowers.RemoveRange(range, hornFlowers.Count - range);
            }
        }

        return hornFlowers;
    }

    private void FindFlowers()
    {
        int index = 0;
        // The array is sized by the child count, so every child of flowerParent must carry a
        // TortevoFlowerInMenu, or the lookup returns null and MStart throws.
        flowers = new TortevoFlowerInMenu[flowerParent.childCount];
        foreach (Transform child in flowerParent)
        {
            flowers[index] = child.GetComponent<TortevoFlowerInMenu>();
            flowers[index].MStart();
            index++;
        }
    }

    internal override void Lost()
    {
        base.Lost();
        _Anim.SetBool("eyesTempClose", true);
        // EyeOpenTimer is invoked by its string name, so renaming it stops the eyes from
        // reopening.
        Invoke("EyeOpenTimer", 5f);
    }

    internal override void Won()
    {
        base.Won();
        _Anim.SetBool("eyesTempClose", true);
        Invoke("EyeOpenTimer", 3f);
    }

    void EyeOpenTimer()
    {
        _Anim.SetBool("eyesTempClose", false);
    }
}
