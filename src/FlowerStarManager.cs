/*
 * Schedules which seed activations receive a flower star and tracks the stars in play. PrepFlowers
 * turns the level's move count and difficulty into one distinct target number per star. Each
 * ActivatedNewSeed advances a counter, and once the counter reaches the next target a coroutine
 * claims a free star, shows it in the hand, then places it on the seed. ShapeSwiped ticks every
 * spawned star, and the star callbacks drop it from the list on failure or completion. MStart must
 * run first, since it sets the static instance that GetFlowerSprite uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlowerStarManager : MonoBehaviour
{

    internal static FlowerStarManager instance;

    [SerializeField]
    private Transform ruyasHand;

    [SerializeField]
    private Transform flowerEndParent;

    [SerializeField]
    private FlowerStar[] _FlowerStars;

    [SerializeField]
    private Transform[] hornParents;

    [SerializeField]
    private TortevoInGame _TortevoInGame;

    // A wrapper to avoid having to pass sprites around maunally
    [SerializeField]
    private Sprite[] flowerSpritesCol1;
    [SerializeField]
    private Sprite[] flowerSpritesCol2;
    [SerializeField]
    private Sprite[] flowerSpritesCol3;
    [SerializeField]
    private Sprite[] flowerSpritesCol4;

    [SerializeField]
    private XManager _xman;
    private List<FlowerStar> _FlowerStarsSpawned = new List<FlowerStar>();

    // Sprites arranged from Petal 1-5
    [SerializeField]
    private Sprite[] flowers;

    // Flowers pick a number 
    List<int> pickedNumbers = new List<int>();
    int flowersAcheived;

    int currentPicked = 0, currentPlacement = 0;
    
    System.Action<int> AddStar;

    /// <summary>
    /// Colours 0 to 2 map to the first three sprite sets; any other value, including a negative
    /// one, returns the fourth.
    /// </summary>
    internal static Sprite[] GetFlowerSprite(int col) {
        if (col == 0) {
            return instance.flowerSpritesCol1;
        }
        if (col == 1) {
            return instance.flowerSpritesCol2;
        }
        if (col == 2) {
            return instance.flowerSpritesCol3;
        }

        return instance.flowerSpritesCol4;
    }
    
    internal void MStart (System.Action<int> addS) {
        instance = this;
        AddStar = addS;
        for (int i = 0; i < _FlowerStars.Length; i++) {
            _FlowerStars[i].MStart(SwipedComplete, FlowerFailed, flowerEndParent, i, ChangeColour);
        }
    }

    private void ChangeColour (int colour, int id) {
        _FlowerStars[id].SetSprite(GetFlowerSprite(colour));
    }

    internal void PrepFlowers(int totalMovesAvailable, LevelStat.difficulty difficult)
    {
        // Example with 30 moves on medium: goLater = round(3) = 3, step = 27, then round(27 × 0.6)
        // = 16, then round(16 × 0.333) = 5.
        int goLater = Mathf.RoundToInt(totalMovesAvailable * 0.1f);
        if (difficult == LevelStat.difficulty.hard)
        {
            goLater = Mathf.Clamp(goLater, 1, 4);   
        }
        else
        {
            goLater = Mathf.Clamp(goLater, 1, 8);
        }

        int step = Mathf.RoundToInt(totalMovesAvailable - goLater);

        if (difficult == LevelStat.difficulty.easy) {
            step = Mathf.RoundToInt(step * 0.35f);
        } else if (difficult == LevelStat.difficulty.medium) {
            step = Mathf.RoundToInt(step * 0.6f);
        } else {
            step = Mathf.RoundToInt(step * 0.8f);
        }


        step = Mathf.RoundToInt(step * 0.333f);
        pickedNumbers.Clear();
        for (int i = 0; i < _FlowerStars.Length; i++)
        {
            int number;
            int counter = 0;
            bool pickedNumber = false;

            while (!pickedNumber)
            {
                // With step 5 and goLater 3, the stars get 8, 13 and 18. A clash raises counter by
                // one until the clamped value is unused.
                number = ((i + 1) * step) + goLater + counter;
                // Keeps every target between goLater and totalMovesAvailable − goLater.
                number = Mathf.Clamp(number, goLater, totalMovesAvailable-goLater);
                if (!pickedNumbers.Contains(number)) { pickedNumbers.Add(number); pickedNumber = true; }
                else
                {
                    counter += 1;
                }
            }
        }
    }

    IEnumerator SetFLowerOnSeed (X x) {
        
        FlowerStar flower = FindFlower();

        if (flower != null) {
            // Counted before the waits, so an activation during them is checked against the next
            // target.
            currentPlacement++;

            x.SetFlowerStar(flower);
            flower.SetX(x, x.colourX, x.colourX, GetFlowerSprite(x.colourX));
            
            yield return new WaitForSeconds(0.1f);


            _FlowerStarsSpawned.Add(flower);
            flower.transform.SetParent(ruyasHand);
            flower.SetState(FlowerStar.seedState.OnTortevo);
            // The star stays in the hand for 0.8 seconds before moving to the seed's placement.
            _TortevoInGame.AddStarFlower();

            yield return new WaitForSeconds(0.8f);

            flower.transform.SetParent(x.flowerPlacement);
            flower.SetState(FlowerStar.seedState.OnSeed);

        }
        
    }

    /// <summary>
    /// Returns the first free star in array order, or null when all are taken, in which case the
    /// coroutine places nothing.
    /// </summary>
    private FlowerStar FindFlower() {
        for (int i = 0; i < _FlowerStars.Length; i++) {
            if (_FlowerStars[i].SState == FlowerStar.seedState.NotInUse)
                return _FlowerStars[i];
        }

        return null;
    }

    /// <summary>
    /// pickedNumbers is kept as is; PrepFlowers rebuilds it.
    /// </summary>
    internal void ResetLevel () {
        for (int i = 0; i < _FlowerStars.Length; i++) {
            _FlowerStars[i].ResetLevel();
        }
        // Reset Picked Numbers 
        currentPicked = 0;
        currentPlacement = 0;
        reduced = false;
        flowersAcheived = 0;
        _FlowerStarsSpawned.Clear();
    }

    // Move tick up! Walks the list from its end, since a star that dies removes itself from it.
    internal void ShapeSwiped () {

        for (int i = _FlowerStarsSpawned.Count - 1; i >= 0; i--) {
            _FlowerStarsSpawned[i].IncreaseMove();
        }
    }

    bool reduced = false;
    /// <summary>
    /// Once per level, pulls every unplaced target close to now. Example: with currentPicked 10 and
    /// currentPlacement 1, the targets at indices 1 and 2 become 11 and 13.
    /// </summary>
    public void ReducePickedNumbers()
    {
        if (!reduced)
        {
            int offset = 1;
            for (int i = currentPlacement; i < pickedNumbers.Count; i++)
            {
                pickedNumbers[i] = currentPicked + offset;
                offset++;
                offset++;
            }
            // ResetLevel clears this flag, so the next level can reduce again.
            reduced = true;
        }
    }

    internal void ActivatedNewSeed (X x) {
        currentPicked++;
        // At most three stars are placed per level. The index check comes first, so pickedNumbers
        // is not read at index 3 or beyond.
        if (currentPlacement < 3 && pickedNumbers[currentPlacement] <= currentPicked){
            StartCoroutine(SetFLowerOnSeed(x));
        }
    }

    private void FlowerFailed(FlowerStar fStar) {
        _FlowerStarsSpawned.Remove(fStar);
    }

    private void SwipedComplete (FlowerStar fStar) {
        flowersAcheived++;
        _FlowerStarsSpawned.Remove(fStar);
        StartCoroutine(FlowerComplete(fStar));
    }

    IEnumerator FlowerComplete (FlowerStar fStar) {
        fStar.SetState(FlowerStar.seedState.OnComplete);
        AddStar(fStar.flowerCol);
        yield return new WaitForSeconds(1.05f);

        // A star whose iD has no horn parent stays under the end parent.
        if (fStar.iD < hornParents.Length)
            fStar.MoveToStatue(hornParents[fStar.iD]);
    }
}
