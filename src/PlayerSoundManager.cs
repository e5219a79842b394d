/*
 * Plays named clips on two AudioSources, looked up through a dictionary built from two parallel
 * inspector lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSoundManager : MonoBehaviour {
    public AudioSource mainSource;
    public AudioSource secondSource;
    Dictionary<string, AudioClip> clipDictionary;

    public List<string> keys;
    public List<AudioClip> clips;

    void Start() {
        clipDictionary = new Dictionary<string, AudioClip>();
        // keys and clips pair up by index. A duplicate key makes Dictionary.Add throw, and clips
        // must be at least as long as keys.
        for (int i = 0; i < keys.Count; i++) {
            clipDictionary.Add(keys[i], clips[i]);
        }
    }

    /// <summary>
    /// Source 0 selects mainSource, and any other number selects secondSource. "NULL" stops and
    /// empties that source. Any other known key starts only if the source is idle, so a cue sent
    /// during playback is dropped.
    /// </summary>
    public void Play(string key, bool loop = false, int source = 0) {
        AudioSource newSource = source == 0 ? mainSource : secondSource;
        if (key == "NULL") {
            newSource.Stop();
            newSource.clip = null;
            newSource.loop = loop;
        } else {
            AudioClip newClip;
            clipDictionary.TryGetValue(key, out newClip);
            if (newClip != null && newSource.isPlaying == false) {
                newSource.clip = newClip;
                newSource.Play();
                newSource.loop = loop;
            }
        }
    }
}
