using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds. This machine has no sound device, so it keeps which loops and which
/// music play and logs each call.
/// </summary>
public class AudioService {
    public readonly List<AudioId> playingLoops = new List<AudioId>();
    public AudioId? currentMusic;

    public void PlayEffect(AudioId id) {
        Debug.Log("[AudioService::PlayEffect] Playing " + id);
    }

    /// <summary>
    /// A loop already playing keeps playing once.
    /// </summary>
    public void PlayLoop(AudioId id) {
        Debug.Log("[AudioService::PlayLoop] Playing " + id);
        if (!playingLoops.Contains(id)) {
            playingLoops.Add(id);
        }
    }

    public void StopLoop(AudioId id) {
        Debug.Log("[AudioService::StopLoop] Stopping " + id);
        playingLoops.Remove(id);
    }

    public void StopAllLoops() {
        Debug.Log("[AudioService::StopAllLoops] Stopping all loops");
        playingLoops.Clear();
    }

    /// <summary>
    /// One music plays at a time; a new one replaces it.
    /// </summary>
    public void PlayMusic(AudioId id) {
        Debug.Log("[AudioService::PlayMusic] Playing " + id);
        currentMusic = id;
    }

    public void StopMusic() {
        Debug.Log("[AudioService::StopMusic] Stopping the music");
        currentMusic = null;
    }
}
