using UnityEngine;

/// <summary>
/// Plays the looping background music on one AudioSource: the main menu track or the game play
/// track, muted while the saved music setting is off.
/// </summary>
public class SoundBackGroundManager : MonoBehaviour
{
    public static SoundBackGroundManager _this;
    public AudioSource _audioSource;
    public AudioClip _musicMainMenu;
    public AudioClip _musicGamePlay;

    void Awake()
    {
        _this = this;
    }

    public void SetMusicStatus(bool isMusicOn)
    {
        _audioSource.mute = !isMusicOn;
    }

    public void SetBackgroundMusicMainMenu()
    {
        PlayMusic(_musicMainMenu);
    }

    public void SetBackgroundMusicGamePlay()
    {
        PlayMusic(_musicGamePlay);
    }

    public void StopBackGroundMusic()
    {
        _audioSource.Stop();
    }

    private void PlayMusic(AudioClip clip)
    {
        // The track that is already playing goes on instead of starting over.
        if (_audioSource.clip == clip && _audioSource.isPlaying) return;
        _audioSource.clip = clip;
        _audioSource.loop = true;
        _audioSource.Play();
    }
}
