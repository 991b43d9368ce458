/*
 * Plays menu open and close one-shot clips at full volume through the AudioSource that Start
 * fetches from this GameObject.
 */
using UnityEngine;

public class SOUNDMANAGER : MonoBehaviour
{
    public AudioSource SoundComponent;
    public AudioClip[] MenuSFX = new AudioClip[6];
    // Start is called before the first frame update
    void Start()
    {
        SoundComponent = gameObject.GetComponent<AudioSource>();
    }

    public void PlayMenuButton()
    {
        SoundComponent.PlayOneShot(MenuSFX[0],1f);
    }
    public void CloseMenuButton()
    {
        SoundComponent.PlayOneShot(MenuSFX[1], 1f);
    }
}
