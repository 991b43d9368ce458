/*
 * Shows a level's star flowers in the UI. Start stores each flower's resting position, LevelOpen
 * assigns sprites and achieved flags from star values, ShowLevel reveals the achieved flowers, and
 * AfterLevelAcheived plays a timed sequence after a round. Flower state is driven through the
 * Animator booleans "show", "fromInGame" and "newAchievement" and the triggers "animate" and
 * "Snap", so each flower's animator must define them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarFlowerLevel : MonoBehaviour
{
    [SerializeField] Flower[] _Flowers;
    [SerializeField] Transform defaultParent;

    [SerializeField] PlaySoundChild sfx;

    /// <summary>
    /// Positions are stored once here, before any tween moves the flowers.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < _Flowers.Length; i++)
        {
            _Flowers[i].SetDefaultPos();
        }
    }

    /// <summary>
    /// A null list leaves every flower unchanged. Each value of 0 or more indexes the sprite array,
    /// and any negative value marks the flower not achieved. For example, [2, -1, 0] gives flower 0
    /// sp[2], leaves flower 1 unachieved and gives flower 2 sp[0]. Flowers past the end of the list
    /// keep their earlier state.
    /// </summary>
    internal void LevelOpen(List<int> starValue, ref Sprite[] sp)
    {

        if (starValue == null)
        {
            return;
        }
        for (int i = 0; i < _Flowers.Length; i++)
        {
            if (i >= starValue.Count)
                break;
            if (starValue[i] > -1)
            {
                _Flowers[i].SetFlower(sp[starValue[i]]);
                _Flowers[i].achieved = true;
            }
            else
            {
                _Flowers[i].achieved = false;
            }
        }
    }

    /// <summary>
    /// Only achieved flowers are shown, with "fromInGame" cleared.
    /// </summary>
    internal void ShowLevel()
    {
        for (int i = 0; i < _Flowers.Length; i++)
        {
            if (_Flowers[i].achieved)
            {
                _Flowers[i]._Anim.SetBool("fromInGame", false);
                _Flowers[i]._Anim.SetBool("show", true);
            }
        }
    }

    internal void HideFlowers()
    {
        for (int i = 0; i < _Flowers.Length; i++)
        {
            _Flowers[i]._Anim.SetBool("show", false);
        }
    }

    #region STARS ANIM

    [System.Serializable]
    public class Flower
    {
        public UnityEngine.UI.Image flower;

        public Animator _Anim;
        public GameObject flowerObj;
        internal bool achieved;

        public Vector3 defaultPos;

        public ParticleSystem ps;

        internal void SetFlower(Sprite sp)
        {
            flower.sprite = sp;
        }

        internal void SetDefaultPos()
        {
            defaultPos = flowerObj.transform.position;
        }
    }

    /// <summary>
    /// Starts the timed flower sequence on this component.
    /// </summary>
    internal void AfterLevelAcheived(bool achieved, int numberOfStars)
    {
        StartCoroutine(AfterLevel_Acheived(achieved, numberOfStars));
    }
         
        /// <summary>
        /// When achieved is false, all flowers are hidden. Then the first numberOfStars flowers
        /// each jump to their FlowerPositions point, tween back to their resting place over 2
        /// seconds, animate and play particles, 0.23 s apart. After 1.31 s a sound plays and each
        /// of those flowers snaps, 0.23 s apart. When achieved is true, it waits 1.5 s and then
        /// clears the new-achievement flags on those flowers, 0.1 s apart. A numberOfStars of 0
        /// animates no flower.
        /// </summary>
        IEnumerator AfterLevel_Acheived(bool achieved,int numberOfStars)

    {
        if (!achieved)
        {
            HideFlowers();

            for (int i = 0; i < _Flowers.Length; i++)
            {
                if (i > numberOfStars-1)
                    break;
                // Only x and y come from FlowerPositions, so the flower keeps its depth.
                var vec = FlowerPositions.GetFlowerPos(i);
                vec.z = _Flowers[i].flowerObj.transform.position.z;
                _Flowers[i].flowerObj.transform.position = vec;
                LeanTween.move(_Flowers[i].flowerObj, _Flowers[i].defaultPos, 2f).setEase(LeanTweenType.easeOutSine);
                _Flowers[i]._Anim.SetBool("fromInGame", true);
                _Flowers[i]._Anim.SetBool("newAchievement", true);
                _Flowers[i]._Anim.SetBool("show", true);
                _Flowers[i]._Anim.SetTrigger("animate");
                _Flowers[i].ps.Play();

                yield return new WaitForSeconds(0.23f);
            }
            yield return new WaitForSeconds(1.31f);

            sfx.PlayClip(60);
            // Uses the same first numberOfStars flowers as the loop above; with 2 stars, flowers 0
            // and 1 snap.
            for (int i = 0; i < _Flowers.Length; i++)
            {
                if (i <= numberOfStars-1)
                {
                    _Flowers[i]._Anim.SetTrigger("Snap");

                    yield return new WaitForSeconds(0.23f);

                }
            }
        }
        else
        {
            yield return new WaitForSeconds(1.5f);

            for (int i = 0; i < _Flowers.Length; i++)
            {
                if (i > numberOfStars-1)
                    break;
                _Flowers[i]._Anim.SetBool("newAchievement", false);
                _Flowers[i]._Anim.SetBool("fromInGame", false);
                yield return new WaitForSeconds(0.1f);

            }
        }
    }
    #endregion
}
