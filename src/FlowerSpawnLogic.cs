/*
 * Queues flowers whose seeds have popped and flies them one at a time to their horn positions.
 * SetSeedPop plays a particle at the cell for a time-scaled duration and appends the flower and
 * its sprite to a first-in, first-out list. Each SpawnOneFlower call counts one pending spawn, and
 * only the call that raises the count to one starts FlyToTortevo. That coroutine takes the head of
 * the list, places it at the start point, blossoms it and tweens it home, looping while spawns
 * remain counted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlowerSpawnLogic : MonoBehaviour
{
    [System.Serializable] private class FlowerLogicHolder {
        internal TortevoFlower flower;
        internal Sprite flowerSprite;
    }

    [SerializeField]
    private Transform[] flowerPositions;
    [SerializeField]
    private GoalCounter _GCounter;

    [SerializeField]
    private Transform _collider;

    private List<FlowerLogicHolder> flowersReady = new List<FlowerLogicHolder>();
    private int flowersToSpawn;

    // Use this for initialization
    void Start() {
        Vector2 orthPosition = CameraTools.PerspToOrth(_collider.position);
        _collider.position = orthPosition;
    }

    /// <summary>
    /// Start point for a flying flower: the first transform once the goal counter reports its
    /// colour complete, otherwise the second.
    /// </summary>
    internal Transform currentFlowerPos
    {
        get
        {
            if (_GCounter.colorComplete)
                return flowerPositions[0];
            else
                return flowerPositions[1];
        }
    }

    internal void SetSeedPop(Vector3 cellPos, float time, ref ParticleScript part, ref TortevoFlower flower, Sprite sprite) {

        part.isActive = true;
        part.transform.position = cellPos;
        StartCoroutine(ActivateParticle(part, time));

        FlowerLogicHolder holder = new FlowerLogicHolder();
        holder.flower = flower;
        holder.flowerSprite = sprite;

        flowersReady.Add(holder);
    }

    internal void SpawnOneFlower () {
        flowersToSpawn++;
        // A count above one means a coroutine is already running, and its loop will pick up this
        // spawn.
        if (flowersToSpawn <= 1) {
            StartCoroutine(FlyToTortevo());
        }
    }

    IEnumerator FlyToTortevo () {
        bool complete = false;
        while (!complete) {
            // Stops as soon as the queue is empty, whatever the pending count is.
            if (flowersReady.Count <= 0) {
                complete = true;
                break;
            }

            _GCounter._AnimNew.SetTrigger("iconFlash");
            flowersReady[0].flower.transform.position = CameraTools.PerspToOrth(currentFlowerPos.position);
            flowersReady[0].flower.BlossomFlower(flowersReady[0].flowerSprite);
            // Short pause between the blossom animation and the sound and tween.
            yield return new WaitForSeconds(.1f);
            PlaySoundChild.PlayStaticSFXClip(3, true, false);
            // OnHorn runs when the four-second tween ends, so isOnHorn only becomes true after
            // arrival.
            LeanTween.moveLocal(flowersReady[0].flower.gameObject, flowersReady[0].flower.DefaultPosition, 4.0f).setEase(LeanTweenType.easeOutExpo).setOnComplete(flowersReady[0].flower.OnHorn);
            flowersReady.RemoveAt(0);
            flowersToSpawn--;
            if (flowersToSpawn <= 0) {
                complete = true;
                flowersToSpawn = 0;
            }
        }
    }

    IEnumerator ActivateParticle(ParticleScript part, float waitingTime) {
        ShowParticle(part);
        // Duration scales with the given time: for example, time 5 keeps the particle for 5 × 0.1
        // + 0.1 = 0.6 seconds.
        yield return new WaitForSeconds((waitingTime * 0.1f) + .1f);
        Disappeared(part);
    }

    private void ShowParticle (ParticleScript part) {

        // Both particle helpers skip a null part.
        if (part != null) {
            part.gameObject.SetActive(true);
            part.Ps.Play();
        }
    }

    private void Disappeared (ParticleScript part) {

        if (part != null) {
            part.Ps.Stop();
            part.isActive = false;
            part.gameObject.SetActive(false);
        }
    }

}
