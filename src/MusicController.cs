/*
 * Plays background music from one AudioSource that survives scene loads outside the main menu and
 * credits scenes. Mode fades in on Play, fades out and pauses on Pause, or stops at once on Stop,
 * and only one fade coroutine is tracked at a time. Update restarts a finished track after a
 * 5-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class MusicController : MonoBehaviour
{
    public enum MusicMode { Play, Pause, Stop }

    [HideInInspector]
    public MusicMode Mode 
    { 
        get
        {
            return mode;
        }

        set
        {
            // Assigning the current mode again does nothing; Play and Pause cancel a running fade
            // first so two coroutines never fight over the volume.
            switch(value)
            {
                case MusicMode.Play:
                    if(mode != MusicMode.Play)
                    {
                        if (currentCoroutine != null)
                        {
                            StopCoroutine(currentCoroutine);
                        }
                        currentCoroutine= StartCoroutine(FadeIn(3.2f));
                    }
                    break;
                case MusicMode.Pause:
                    if (mode != MusicMode.Pause)
                    {
                        if (currentCoroutine != null)
                        {
                            StopCoroutine(currentCoroutine);
                        }
                        currentCoroutine = StartCoroutine(FadeOut(3.2f));
                    }
                    break;
                case MusicMode.Stop:
                    if (mode != MusicMode.Stop)
                    {
                        audioSource.Stop();
                    }
                    break;
            }

            mode = value;
        }
    }

    [HideInInspector]
    public float Speed
    {
        get
        {
            return audioSource.pitch;
        }

        set
        {
            audioSource.pitch = value;
        }
    }

    [HideInInspector]
    public float Volume
    {
        get
        {
            return audioSource.volume;
        }

        set
        {
            audioSource.volume = value;
        }
    }

    [HideInInspector]
    public AudioSource Audio
    {
        get
        {
            return audioSource;
        }
    }

    private AudioSource audioSource;
    private MusicMode mode = MusicMode.Stop;
    private bool waitingForMusic = false;
    private Coroutine currentCoroutine = null;

    void Start()
    {
        if (SceneManager.GetActiveScene().name != "MainMenuHUD")
        {
            if (SceneManager.GetActiveScene().name != "Credits")
            {
                DontDestroyOnLoad(this);

                // The mode field still holds its initial Stop here, so the 5-second delay is
                // taken.
                if (mode == MusicMode.Stop)
                {
                    StartCoroutine(WaitToStartMusic(5f));
                }
                else if (mode == MusicMode.Pause)
                {
                    StartCoroutine(WaitToStartMusic(2f));
                }
            }
        }

        // The delayed coroutine gives this assignment time to finish before Mode first touches
        // audioSource.
        audioSource = GetComponent<AudioSource>();
        audioSource.ignoreListenerVolume = true;
        mode = MusicMode.Stop;
    }

    void Update()
    {
        // A track that ended on its own leaves isPlaying false while mode is Play. waitingForMusic
        // keeps this from starting a coroutine on every frame of the wait. Writing Stop to the
        // field directly makes the later Mode = Play count as a change, so the track fades in
        // again.
        if(!audioSource.isPlaying && mode == MusicMode.Play && !waitingForMusic)
        {
            waitingForMusic = true;
            mode = MusicMode.Stop;
            StartCoroutine(WaitToStartMusic(5f));
        }
    }

    IEnumerator WaitToStartMusic(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);
        Mode = MusicMode.Play;
        waitingForMusic = false;
    }

    IEnumerator FadeOut(float FadeTime)
    {
        // Volume falls by startVolume/FadeTime per second, reaching zero in about FadeTime
        // seconds, and is restored after pausing so the source is not left silent.
        float startVolume = audioSource.volume;

        while (audioSource.volume > 0)
        {
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;

            yield return null;
        }

        audioSource.Pause();
        audioSource.volume = startVolume;
        currentCoroutine = null;
    }

    IEnumerator FadeIn(float FadeTime)
    {
        // Despite the name this is the rise rate: 0.2/3.2 gives 0.0625 per second, so full volume
        // takes about 16 seconds.
        float startVolume = 0.2f;
        audioSource.volume = 0;

        audioSource.Play();
        while (audioSource.volume < 1)
        {
            audioSource.volume += startVolume * Time.deltaTime / FadeTime;

            yield return null;
        }
        // Snaps back to exactly 1 after the last step overshoots.
        audioSource.volume = 1f;
        currentCoroutine = null;
    }
}
