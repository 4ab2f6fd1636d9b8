/*
 * Plays the credits after the throne's good ending: music starts at once, then after three seconds
 * each scenario step shows its title and body for its delay, and at the end the music stops and
 * the Menu scene loads.
 */
using UnityEngine;
using Scripts;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CreditsController : MonoBehaviour
{
    public GameObject throne;
    public Text text_title, text_body;
    public AudioClip credisMusic;
    private AudioSource audioSource;
    private bool is_ending = false;
    private float ending_delay = 3.0f;
    private Dictionary<string, object>[] scenario;

    // Start is called before the first frame update
    void Start()
    {
        this.throne.GetComponent<ThroneController>().goodEnding += Ending;
        this.scenario = CreditsScenario.GetScenario();
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            // An AudioSource already on the object is used as it is; otherwise a looping
            // non-spatial one with the credits clip is added.
            InitAudio();
        }
    }

    private void Ending()
    {
        if (is_ending)
        {
            return;
        }
        is_ending = true;
        Invoke("StartCredits", ending_delay);
        audioSource.Play();
    }

    private void StartCredits()
    {
        StartCoroutine("Credits");
    }

    private System.Collections.IEnumerator Credits()
    {
        foreach (var step in this.scenario)
        {
            text_title.text = (string)step["title"];
            text_body.text = (string)step["body"];
            // Each step's title and body must be strings and its delay a boxed float; any other
            // type makes the cast throw.
            yield return new WaitForSeconds((float)step["delay"]);
        }
        audioSource.Stop();
        SceneManager.LoadScene("Menu");
    }

    public void SetMusicVolume(float volume)
    {
        // Lets the volume be set even before Start has run.
        if (audioSource == null)
        {
            InitAudio();
        }
        audioSource.volume = volume;
    }

    private void InitAudio()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.spatialBlend = 0.0f;
        audioSource.loop = true;
        audioSource.clip = credisMusic;
    }
}
