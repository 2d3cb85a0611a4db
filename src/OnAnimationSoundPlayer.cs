/*
 * Plays the assigned audio source at a random pitch between 0.8 and 1.2 each time PlaySound is
 * called.
 */
using UnityEngine;

[RequireComponent(typeof (AudioSource))]
public class OnAnimationSoundPlayer : MonoBehaviour
{
    public AudioSource audioSource;

    public void PlaySound()
    {
        audioSource.pitch = Random.Range(0.8f, 1.2f);
        audioSource.Play();
    }
}
