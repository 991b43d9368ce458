/*
 * Scenery for one mood on the map. MStart freezes the world-progress animator, enables the main
 * one and notes whether a particle system is assigned. Purchased either animates a fresh purchase
 * or swaps sprite materials, and in both cases clears UI image materials. SetParticleEffects plays
 * or stops particles from unlock state, and HideMushrooms plays the exit trigger on tagged
 * children.
 */
using UnityEngine;

public class MoodBase : MonoBehaviour {

    public string MoodID;
    public string[] environmentSounds;
    public Animator _Anim;
    public Animator _WorldProgressAnim;
    public Transform mushroomParent;

    public bool turnOffParticleSystemIfGrey;

    public ParticleSystem pS;
    private bool hasParticle;
    internal bool HasParticle { get { return hasParticle; } }

    public void MStart () {
        // Speed 0 holds the progress animation on its current frame.
        _WorldProgressAnim.speed = 0f;
        _Anim.enabled = true;
		if (pS != null) {
            hasParticle = true;
		}
    }

    internal void Purchased (bool v, ref bool justPurchased, ref Material mat) {
        if (v) {
            if (justPurchased) {
               _Anim.SetBool("purchased", v);
            } else {
                // Includes inactive children, so hidden sprites also get the material.
                foreach (SpriteRenderer t in GetComponentsInChildren<SpriteRenderer>(true)) {
                    t.material = mat;
                }
            }
            foreach (UnityEngine.UI.Image t in GetComponentsInChildren<UnityEngine.UI.Image>(true)) {
                t.material = null;
            }
        }
    }

    internal void SetParticleEffects (bool unlocked, bool turnOn) {
        if (!hasParticle) {
		    return;
		}

        if(unlocked && turnOn) {
		    pS.Play();
		} else if(!unlocked && turnOn) {
		    if(turnOffParticleSystemIfGrey) {
		        pS.Stop();
		        return;
		    }
            pS.Play();
        } else {
	        pS.Stop();
	    }
    }

    internal void HideMushrooms() {
        foreach(RectTransform t in mushroomParent) {
            if(t.tag == "Mushroom") {
                t.GetComponent<Animator>().SetTrigger("shroom-exit");
            }
        }
    }

}
