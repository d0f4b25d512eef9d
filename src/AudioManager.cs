/*
 * Plays the game's sounds through four AudioSources added in Awake, and starts the looping
 * background track at once. Muting sets those sources' volumes to zero instead of stopping them.
 * The on/off choice is saved in PlayerPrefs under "playAudio", so it survives restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioClip bgClip;
    public AudioClip[] atkOreClip;

    public AudioClip flyClip;
    public AudioClip boomClip;
    public AudioClip coinClip;


    public AudioSource bgSource;
    public AudioSource atkOreSource;
    public AudioSource flySource;
    public AudioSource boomSource;

    private void Awake()
    {
        Instance = this;
        // All four sources must exist before PlayBgAudio runs, since muting touches each of them.
        bgSource = gameObject.AddComponent<AudioSource>();
        atkOreSource = gameObject.AddComponent<AudioSource>();
        flySource = gameObject.AddComponent<AudioSource>();
        boomSource = gameObject.AddComponent<AudioSource>();
        PlayBgAudio();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame

    public bool playAudio = true;

    void Update()
    {
    }

    public void TriggerAudio()
    {
        if (playAudio)
        {
            CloseAudio();
        }
        else
        {
            OpenAudio();
        }
    }

    public void CloseAudio()
    {
        playAudio = false;
        // Saved immediately so that PlayBgAudio restores the choice on the next launch.
        PlayerPrefs.SetInt("playAudio", playAudio ? 1 : 0);
        PlayerPrefs.Save();
        bgSource.volume = 0;
        atkOreSource.volume = 0;
        flySource.volume = 0;
        boomSource.volume = 0;
    }

    public void OpenAudio()
    {
        playAudio = true;
        PlayerPrefs.SetInt("playAudio", playAudio ? 1 : 0);
        PlayerPrefs.Save();
        bgSource.volume = 0.1f;
        atkOreSource.volume = 1;
        flySource.volume = 1;
        boomSource.volume = 1;
    }

    public void PlayBgAudio()
    {
        bgSource.clip = bgClip;
        bgSource.loop = true;
        bgSource.volume = 0.1f;

        bgSource.Play();

        // A missing key reads as 1, so sound starts on; a stored 0 mutes every source just after
        // the background starts playing.
        playAudio = PlayerPrefs.GetInt("playAudio", 1) == 1 ? true : false;

        if (!playAudio)
        {
            CloseAudio();
        }
    }

    public void PlayAtkOreAudio(int index = 0)
    {
        // A clip that is already playing is left to finish, and the index is ignored for that
        // call.
        if (atkOreSource.isPlaying)
        {
            return;
        }

        atkOreSource.clip = atkOreClip[index];
        atkOreSource.Play();
    }

    public void StopAtkOreAudio()
    {
        // Rewinding before Pause makes the next Play start from the beginning of the clip.
        atkOreSource.time = 0;
        atkOreSource.Pause();
    }

    public void PlayFlyAudio()
    {
        if (flySource.isPlaying)
        {
            return;
        }

        flySource.clip = flyClip;
        flySource.Play();
    }

    public void StopFlyAudio()
    {
        flySource.time = 0;
        flySource.Pause();
    }

    public void PlayBoomAudio()
    {
        boomSource.clip = boomClip;

        boomSource.Play();
    }

    public void PlayCoinAudio()
    {
        if (!playAudio)
        {
            return;
        }

        // A new source for each pickup lets coin sounds overlap, and it is destroyed after the
        // clip's length. CloseAudio does not zero this source's volume, which is why the playAudio
        // check above is needed.
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = coinClip;
        source.Play();

        Destroy(source, source.clip.length);
    }

    private IEnumerator AudioPlayFinished(float time, UnityAction callback)
    {
        yield return new WaitForSeconds(time);
    }
}
