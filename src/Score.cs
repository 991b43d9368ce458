/*
 * Plays the feedback for each scored shape. ShowScore waits, updates that colour's goal text,
 * plays a splat and rechecks level completion. It then sends a pooled particle and a free tortevo
 * flower to the colour's flower spawner. MStart builds the pool of 20 particle objects and must
 * run before ShowScore; the pool is reused by taking the first inactive entry. The static
 * ReadyToCheckScore stays false while any ShowScore call is still in flight, as tracked by
 * numberOfScoresToMeasure.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public GameObject particlesPop;
    public Sprite[] colorSprites;
    public Transform ScoreHolders;

    public Tortevo_Points _TortevoPoints;
    private int numberOfScoresToMeasure;
    public static bool ReadyToCheckScore = true;
    public Goal _Goal;
    public PlaySoundChild _Sound;
    float swipeTimer = 0f;
    bool JustSwiped = false;
    [SerializeField] Game _Game;
    [SerializeField] RoundManagerChecks _RMC;
    [SerializeField] SoundBehaviours _sound;
    [SerializeField] FlowerSpawnLogic[] _GoalFlowerSpawn;

    public Transform particleParent;

    private Sprite GetSpriteViaColour(int col)
    {
        return colorSprites[col];
    }

    ParticleScript[] particles = new ParticleScript[20];

    internal void MStart()
    {
        AddScores();
        _TortevoPoints.MStart();
    }

    private void Update()
    {
        if (_Game.IsPaused)
            return;

        if (JustSwiped)
        {
            swipeTimer += Time.deltaTime;

            // The swipe timer only advances while the game is unpaused, so JustSwiped clears one
            // unpaused second after the last score.
            if (swipeTimer >= 1f)
            {
                JustSwiped = false;
            }
        }
    }

    private void AddScores()
    {
        for (int i = 0; i < particles.Length; i++)
        {
            GameObject g = Instantiate(particlesPop, Vector3.zero, Quaternion.identity, particleParent);
            particles[i] = g.GetComponent<ParticleScript>();
            g.SetActive(false);
        }
    }

    public IEnumerator ShowScore(Vector3 startWorldPos, float waitingTime, bool fromSwiping, int _xCol)
    {
        // Counted before the wait so overlapping calls keep ReadyToCheckScore false; e.g. two
        // calls raise the count to 2, and only the second to finish sets it back to true.
        numberOfScoresToMeasure++;
        ReadyToCheckScore = false;

        yield return new WaitForSeconds(waitingTime);

        _Goal.UpdateGoalText(_xCol);

        _sound.PlayOneSplat();

        JustSwiped = true;
        swipeTimer = 0f;

        if (_Game.RoundReady)
        {
            _RMC.CheckAchievedLevel(true);
        }

        ParticleScript particle = FindAvailableParticles();
        TortevoFlower tortevo = _TortevoPoints.FindRandomTortevoFlower();

        // When the pool or the flowers run out, this score gets no seed animation, but the counter
        // below is still decremented.
        if (tortevo != null && particle != null)
            _GoalFlowerSpawn[_xCol].SetSeedPop(startWorldPos, 3f, ref particle, ref tortevo, GetSpriteViaColour(_xCol));
        else
            Debug.LogError("Ran Out Of Flowers");

        numberOfScoresToMeasure--;
        if (numberOfScoresToMeasure <= 0)
        {
            numberOfScoresToMeasure = 0;
            ReadyToCheckScore = true;
        }
    }

    /// <summary>
    /// Returns the first inactive particle in pool order, or null when all 20 are active.
    /// </summary>
    private ParticleScript FindAvailableParticles()
    {
        for (int i = 0; i < particles.Length; i++)
        {
            if (!particles[i].isActive)
                return particles[i];
        }
        return null;
    }

    internal void LevelReset() => _TortevoPoints.LevelReset();

    internal void LevelFailed( ref float timeToWait) => _TortevoPoints.LevelFailed(ref timeToWait);
}
