using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the music and sound effects. Clips are loaded from Resources/Audio/. Effects play only
/// while the player has sound on, music only while music is on. The first one is kept across
/// scenes, so the music started in one scene plays on in the next; a later scene's copy destroys
/// itself.
/// </summary>
public class AudioManager : StartScene.Singleton<AudioManager> {
    public AudioSource audioBG;
    public AudioSource audioEffect;

    new void Awake() {
        if (Instance != null && Instance != this) {
            Destroy(gameObject);
            return;
        }
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    public void PlayAudioBG(string name, bool loop, float volume, bool fade) {
        StopAllCoroutines();
        audioBG.clip = Resources.Load<AudioClip>("Audio/" + name);
        audioBG.loop = loop;
        if (!GameDataManager.instance.getGameMusic()) {
            audioBG.Stop();
            return;
        }
        audioBG.volume = fade ? 0 : volume;
        audioBG.Play();
        if (fade) {
            StartCoroutine(fadeIn(volume));
        }
    }

    /// <summary>
    /// Raises the music from silence to its volume over one second.
    /// </summary>
    private IEnumerator fadeIn(float volume) {
        while (audioBG.volume < volume) {
            audioBG.volume = Mathf.Min(volume, audioBG.volume + volume * Time.deltaTime);
            yield return null;
        }
    }

    public void PlayAudioEffect(string name) {
        PlayAudioEffect(name, 1f);
    }

    public void PlayAudioEffect(string name, float volume) {
        if (GameDataManager.instance.getGameSound()) {
            audioEffect.PlayOneShot(Resources.Load<AudioClip>("Audio/" + name), volume);
        }
    }
}
