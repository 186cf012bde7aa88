/*
 * A persistent singleton created from a prefab that supplies the clip array. It adds two
 * AudioSources: a looping one for background music and one for overlapping effects. Its methods
 * play clips by index, and set or toggle volume and on/off per source, with the state mirrored
 * into MainSystem.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;
    private AudioSource _BGMSource;
    private AudioSource _FxSource;
    /// <summary>
    /// Clips are looked up by index, and the same array serves both effects and music.
    /// </summary>
    public AudioClip[] _sounds;

    public static SoundManager getInstance
    {
        get
        {
            if (instance == null)
            {
                GameObject soundObj = Instantiate(Resources.Load("GamePrefabs/Manager_Sounds")) as GameObject;
                instance = soundObj.GetComponent<SoundManager>();
                DontDestroyOnLoad(soundObj);
                instance.Init();
            }
            return instance;
        }
    }

    /// <summary>
    /// Reads the static instance, so it works only when called from getInstance after instance is
    /// assigned.
    /// </summary>
    void Init()
    {
        _BGMSource = instance.gameObject.AddComponent<AudioSource>();
        _FxSource = instance.gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// An index at or past the clip count is ignored. PlayOneShot lets effects overlap instead of
    /// cutting each other off.
    /// </summary>
    public void PlayFx(int index)
    {
        if (_sounds.Length > index)
        {
            _FxSource.PlayOneShot(_sounds[index]);
        }
    }

    /// <summary>
    /// Stops the current track before swapping, so exactly one looping track plays.
    /// </summary>
    public void PlayBGM(int index)
    {
        if (_sounds.Length > index)
        {
            _BGMSource.Stop();
            _BGMSource.clip = _sounds[index];
            _BGMSource.loop = true;
            _BGMSource.Play();
        }
    }
    /// <summary>
    /// The source names are exactly "BGM" and "Fx"; any other name changes nothing.
    /// </summary>
    public void setVolume(string source, float volume)
    {
        switch (source)
        {
            case "BGM":
                _BGMSource.volume = volume;
                break;
            case "Fx":
                _FxSource.volume = volume;
                break;
        }
    }

    /// <summary>
    /// Returns 0 for any unrecognised source name.
    /// </summary>
    public float getVolume(string source)
    {
        float value = 0;
        switch (source)
        {
            case "BGM":
                value = _BGMSource.volume;
                break;
            case "Fx":
                value = _FxSource.volume;
                break;
        }

        return value;
    }

    /// <summary>
    /// Flips the source's enabled state and mirrors it into MainSystem. An unknown name changes
    /// nothing and returns false.
    /// </summary>
    public bool setAudio(string source)
    {
        bool value = false;
        switch (source)
        {
            case "BGM":
                _BGMSource.enabled = !_BGMSource.enabled;
                value = _BGMSource.enabled;
                MainSystem.bgmOn = value;
                
                break;
            case "Fx":
                _FxSource.enabled = !_FxSource.enabled;
                value = _FxSource.enabled;
                MainSystem.fxOn = value;
                
                break;
        }

        return value;
    }

    /// <summary>
    /// Returns on even when the name matches neither source.
    /// </summary>
    public bool setAudio(string source, bool on)
    {
        switch (source)
        {
            case "BGM":
                _BGMSource.enabled = on;
                MainSystem.bgmOn = on;
                break;
            case "Fx":
                _FxSource.enabled = on;
                MainSystem.fxOn = on;
                break;
        }

        return on;
    }
}
