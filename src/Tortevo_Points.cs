/*
 * Keeps the in-level flower pool and drops flowers off the horn using rigidbody fall objects.
 * MStart must run first, because FindFlowers builds the lists and pairs each HornFlower child with
 * the menu flower at the same index in _TortevoMenu.Flowers. That array must therefore already be
 * filled and at least as long. A flower moves from the inactive list to the active list when it is
 * handed out. It moves back when it is placed back, when a drop's ten-second reset runs, or on
 * LevelReset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// THIS CLASS IS USED TO MANAGE THE DROPPING OF THE FLOWERS IN GAME.
///<para>THE DROPS ARE DONE BY RIGIDBODIES PHYSICS.</para>
/// </summary>
public class Tortevo_Points : MonoBehaviour 
{
	/// <summary>
	/// Holds flowers not yet handed out. The next three fields hold the flowers in play, the pool
	/// of fall objects, and the falls currently dropping.
	/// </summary>
	List<TortevoFlower> _inActiveFlowers;
    List<TortevoFlower> _ActiveFlowers;
	FlowerRigidBody[] _FlowerFalls;
    List<FlowerRigidBody> _ActiveFlowerFalls = new List<FlowerRigidBody>();
    float fallDelay = 0.3f;

    public Transform _FlowerHolder, _FlowerFallHolder;
    [SerializeField] TortevoInWorld _TortevoMenu;

    /// <summary>
    /// Returns the first idle fall object in child order, or null when all are busy; in that case
    /// DropFlower drops nothing.
    /// </summary>
    FlowerRigidBody FindAvailableFlowerFall()
	{
		for(int i = 0; i < _FlowerFalls.Length; i++)
		{
			if(_FlowerFalls[i] != null && !_FlowerFalls[i].isActive)
			{
				return _FlowerFalls[i];
			}
		}
		return null;
	}

    TortevoFlower FindAvailableFlowerOnHorn()
    {
        List<TortevoFlower> currentFlowers = new List<TortevoFlower>();

        for (int i = 0; i < _ActiveFlowers.Count; i++)
        {
            if (_ActiveFlowers[i].isOnHorn)
            {
                currentFlowers.Add(_ActiveFlowers[i]);
            }
        }
        // The int overload of Random.Range excludes its maximum, so 3 horn flowers give an index
        // from 0 to 2. With none, it returns 0 and the null branch is taken.
        int random = Random.Range(0, currentFlowers.Count);
        if (currentFlowers.Count > 0)
        {
            return currentFlowers[random];
        }
            
        else
            return null;
    }

    internal void MStart()
    {
        FindFlowers();
    }

	// Update is called once per frame
	void Update () 
	{
		// Each dropping fall is stepped from here rather than by an Update of its own.
		for(int i = 0; i < _ActiveFlowerFalls.Count; i++)
		{
			_ActiveFlowerFalls[i].MUpdate();
		}
	}

	IEnumerator DropFlower(bool doAnotherDrop = true, bool wait = true)
	{
        // This is the int overload, so the wait is a whole number of seconds from 6 to 11.
        if (wait)
            yield return new WaitForSeconds(Random.Range(6, 12));

		FlowerRigidBody flowerFall = FindAvailableFlowerFall();
        TortevoFlower flower = FindAvailableFlowerOnHorn();

		// If either pool has nothing available, nothing is dropped and no reset is scheduled.
		if (flowerFall != null && flower != null)
        {
            flower.SetPhysics();
            flowerFall.SetFlower(ref flower);
            _ActiveFlowerFalls.Add(flowerFall);
            StartCoroutine(ResetFlower(flowerFall, flower));
        }
	}

	/// <summary>
	/// After ten seconds the fall object is freed and the flower goes back to the inactive list.
	/// </summary>
	IEnumerator ResetFlower(FlowerRigidBody flowerFall, TortevoFlower flower)
	{
		yield return new WaitForSeconds(10f);

		flowerFall.Reset();
        flower.LevelReset();
        _ActiveFlowerFalls.Remove(flowerFall);
        _ActiveFlowers.Remove(flower);
        _inActiveFlowers.Add(flower);
    }

	void FindFlowers()
	{
        _inActiveFlowers = new List<TortevoFlower>();
        _ActiveFlowers = new List<TortevoFlower>();

        int index = 0;

		// foreach casts each child to RectTransform, so every child must be one. index counts only
		// tagged children, which keeps the list aligned with the menu array even when untagged
		// children sit between them.
		foreach(RectTransform child in _FlowerHolder)
		{
			if(child.tag == "HornFlower")
			{
				_inActiveFlowers.Add(child.GetComponent<TortevoFlower>());
                _inActiveFlowers[index].MStart();
                _inActiveFlowers[index].SetParent(this, _TortevoMenu.Flowers[index]);
                index++;
			}
		}

		index = 0;

		// The array is sized by all children but filled only with tagged ones, so any leftover
		// entries stay null; FindAvailableFlowerFall skips those.
		_FlowerFalls = new FlowerRigidBody[_FlowerFallHolder.childCount];
		foreach(RectTransform child in _FlowerFallHolder)
		{
			if(child.tag == "FlowerFall")
			{
				_FlowerFalls[index] = child.GetComponent<FlowerRigidBody>();
                _FlowerFalls[index].MStart();
                index++;
			}
		}
	}

    /// <summary>
    /// Prefers a random unused flower and moves it to the active list. Once none remain, it returns
    /// a random active flower that is still on the horn, without moving it.
    /// </summary>
    internal TortevoFlower FindRandomTortevoFlower()
    {
        if (_inActiveFlowers.Count > 0)
        {
            int index = Random.Range(0, _inActiveFlowers.Count);
            TortevoFlower flower = _inActiveFlowers[index];
            _inActiveFlowers.RemoveAt(index);
            _ActiveFlowers.Add(flower);
            return flower;
        }
        else
        {
            List<TortevoFlower> currentActiveFlowers = _ActiveFlowers.Where(r => r.isOnHorn).ToList();
            int index = Random.Range(0, currentActiveFlowers.Count);
            TortevoFlower flower = currentActiveFlowers[index];
            return flower;
        }
    }

    internal void PlaceFlowerBack(TortevoFlower flower)
    {
        _ActiveFlowers.Remove(flower);
        _inActiveFlowers.Add(flower);
    }

    internal void LevelFailed(ref float timeToWait)
    {
        // The wait given to the caller is the active count times 0.3 s; for example, 5 active
        // flowers give 1.5 s.
        timeToWait = _ActiveFlowers.Count * fallDelay;
        StartCoroutine(Level_Failed());
    }

    IEnumerator Level_Failed()
    {
        for (int t = 0; t < _ActiveFlowers.Count; t++)
        {
            StartCoroutine(DropFlower(false, false));
            // Drops are started fallDelay * 3, or 0.9 s, apart. Each one picks its own random horn
            // flower.
            yield return new WaitForSeconds(fallDelay * 3);
        }
    }

    internal void LevelReset()
    {
        // StopAllCoroutines also cancels the pending ten-second resets, so this method puts every
        // active flower and fall object back to idle itself.
        StopAllCoroutines();
        for (int i = 0; i < _ActiveFlowers.Count; i++)
        {
            _ActiveFlowers[i].LevelReset();
            _inActiveFlowers.Add(_ActiveFlowers[i]);
        }

        for (int i = 0; i < _ActiveFlowerFalls.Count; i++)
        {
            _ActiveFlowerFalls[i].Reset();
        }

        _ActiveFlowers.Clear();
        _ActiveFlowerFalls.Clear();
    }
}
