/*
 * Plays a looping zone track while the player is inside this trigger, fading it in on entry and
 * out on exit. The isPlaying and isFading flags, shared by the coroutines and FixedUpdate, decide
 * whether a fade restarts and whether the volume is pinned to maxVolume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicZone : MonoBehaviour
{
    public AudioClip zoneMusic;
    public float maxVolume;

    private AudioSource audioSource;
    private bool isPlaying = false;
    private bool isFading = false;
    private float fadeInTime = 3.0f, fadeOutTime = 3.0f;
    private float duration = 0.1f;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.spatialBlend = 0.0f;
            audioSource.loop = true;
            audioSource.clip = zoneMusic;
            SetVolumeClip();
        }
    }

    public void SetVolumeClip()
    {
        if (audioSource != null)
        {
            audioSource.volume = maxVolume;
        }
    }

    void FixedUpdate()
    {
        // Outside fades the volume is held at maxVolume every physics step, so changes to
        // maxVolume take effect at once.
        if (!isFading)
        {
            SetVolumeClip();
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Player")
        {
            // Restarts playback if it has stopped while the player remains in the zone.
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Player")
        {
            // A fade-out in progress still counts as playing, so isFading lets re-entry cut it
            // short and fade back in from zero.
            if (!isPlaying || isFading)
            {
                StopAllCoroutines();
                StartCoroutine(FadeInMusic());
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.name == "Player")
        {
            if (isPlaying)
            {
                StopAllCoroutines();
                StartCoroutine(FadeOutMusic());
            }
        }
    }

    private IEnumerator FadeInMusic()
    {
        isFading = true;
        float volume = 0f;
        audioSource.volume = volume;
        isPlaying = true;
        audioSource.Play();

        while (volume < maxVolume)
        {
            // Each 0.1 s step adds 0.1 s worth, so a full fade takes fadeInTime.
            volume += duration / fadeInTime;
            audioSource.volume = Mathf.Clamp01(volume);
            yield return new WaitForSeconds(duration);
        }
        // The last step can overshoot maxVolume, so the volume is snapped to it exactly.
        SetVolumeClip();
        isFading = false;
    }

    private IEnumerator FadeOutMusic()
    {
        isFading = true;
        // Starts from the current volume, so from 0.5 it takes about 15 steps, roughly 1.5 s.
        float volume = audioSource.volume;

        while (volume > 0f)
        {
            volume -= duration / fadeOutTime;
            audioSource.volume = Mathf.Clamp01(volume);
            yield return new WaitForSeconds(duration);
        }
        audioSource.Stop();
        isPlaying = false;
        isFading = false;
    }
}
