using UnityEngine;

/// <summary>
/// Plays music and sound effects on its audio sources; the first instance survives scene loads and
/// later ones destroy themselves.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource menuMusicSource;
    public AudioSource efxSource;
    public AudioSource playerEfxSource2;
    public AudioSource companionEfxSource;
    public AudioSource enemyEfxSource;
    public AudioSource enemyEfxSource2;
    public AudioSource enemyEfxSource3;
    public AudioSource enemyEfxSource4;

    public AudioClip menuMusicTrack;
    public AudioClip ambientSound;
    public AudioClip[] battleMusic;

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void RandomizeSfx(params AudioClip[] clips)
    {
        PlayRandom(efxSource, clips);
    }

    public void RandomizePlayerSfx(params AudioClip[] clips)
    {
        PlayRandom(playerEfxSource2, clips);
    }

    public void RandomizeCompanionSfx(params AudioClip[] clips)
    {
        PlayRandom(companionEfxSource, clips);
    }

    public void RandomizeEnemySfx(params AudioClip[] clips)
    {
        PlayRandom(enemyEfxSource, clips);
    }

    public void RandomizeEnemySfx2(params AudioClip[] clips)
    {
        PlayRandom(enemyEfxSource2, clips);
    }

    public void RandomizeEnemySfx3(params AudioClip[] clips)
    {
        PlayRandom(enemyEfxSource3, clips);
    }

    public void RandomizeEnemySfx4(params AudioClip[] clips)
    {
        PlayRandom(enemyEfxSource4, clips);
    }

    /// <summary>
    /// Puts one clip picked at random on the source and plays it, cutting off what it was playing.
    /// </summary>
    private void PlayRandom(AudioSource source, AudioClip[] clips)
    {
        source.clip = clips.RandomItem();
        source.Play();
    }
}
