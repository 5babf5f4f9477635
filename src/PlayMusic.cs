/*
 * Plays random clips from Shelat on the radio source one after another, and mutes by setting the
 * volume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayMusic : MonoBehaviour {

    public AudioClip[] Shelat;
    public AudioSource radio;
	
    void Start () {
	
        StartCoroutine(play());
    }


    IEnumerator play()
    {
        // Checks every 0.1 seconds until the current clip ends, so a clip already playing at Start
        // is allowed to finish.
        while (radio.isPlaying)
        {
            yield return new WaitForSeconds(0.1f);
        }

        int i = Random.Range(0, Shelat.Length);
        radio.clip = Shelat[i];
        radio.Play();
        // Each pass starts a new nested coroutine, which keeps the playlist going.
        yield return StartCoroutine(play());
    }

    public void MuteUnmute(bool _mute)
    {
        if(!_mute)
        {
            radio.volume = 0.7f;
        }else
        {
            radio.volume = 0.0f;
        }
    }
}
