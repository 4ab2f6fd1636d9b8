/*
 * Plays the menu music with a fade-in that begins one second after start. Also offers buttons to
 * quit, load the Game scene and set the volume.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    public AudioClip music;
    public float maxVolume;

    private AudioSource audioSource;
    private float fadeInTime = 3f;
    private float duration = 0.1f;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // An AudioSource already on the object is used with its own settings. Only when none
        // exists is one added, set to loop and given the music clip.
        if(audioSource == null){
            InitAudio();
        }
        
        Invoke("Fading", 1.0f);
    }

    void Fading() {
        StartCoroutine(FadeInMusic());
    }

    /// <summary>
    /// Volume climbs by 0.1/3 each 0.1 second pause, so a fade from 0 to 1 takes 3 seconds.
    /// </summary>
    IEnumerator FadeInMusic() {

        float volume = 0;
        audioSource.volume = volume;
        
        audioSource.Play();
        // With maxVolume at 0 or below, the loop never runs and the music stays silent. Above 1,
        // Clamp01 holds the volume at 1.
        while(volume < maxVolume)
        {
            volume += duration / fadeInTime;

            audioSource.volume = Mathf.Clamp01(volume);
            yield return new WaitForSeconds(duration);            
        }
    }

    public void ExitGame() {
        Application.Quit();
    }

    public void StartGame() {
        SceneManager.LoadScene("Game");
    }

    public void SetMusicVolume(float volume) {
        if(audioSource == null){
            InitAudio();
        }
        audioSource.volume = volume;
    }

    void InitAudio() {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.spatialBlend = 0.0f;
        audioSource.loop = true;
        audioSource.clip = music;
    }

    
}
