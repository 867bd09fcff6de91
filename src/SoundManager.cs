/*
 * Collects every AudioSource under this object into a static list and plays sources by GameObject
 * name, gated by the sound and music flags in GlobalVars. Each flag is stored in PlayerPrefs only
 * as the presence of the "soundoff" or "musicoff" key; the stored value is ignored. So the toggles
 * write 0 to turn a flag off and delete the key to turn it on. Play and StartMusic iterate the
 * list that Start creates, so Start must run before either is called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Static and rebuilt in every Start, so the last SoundManager to start replaces the list built
    /// by any earlier one.
    /// </summary>
    public static ArrayList sounds;

    public GameObject sound_button;
    public Sprite sound_on;
    public Sprite sound_off;

    public GameObject music_button;
    public Sprite music_on;
    public Sprite music_off;

    void Start()
    {
        sounds = new ArrayList();

        AudioSource[] sources = GetComponentsInChildren<AudioSource>();
        foreach (AudioSource source in sources)
        {
            sounds.Add(source);
        }

        // A missing key means enabled, so a fresh install starts with both sound and music on.
        GlobalVars.sounds = !PlayerPrefs.HasKey("soundoff");
        GlobalVars.music = !PlayerPrefs.HasKey("musicoff");

        // The buttons may be left unassigned here; the icon is then simply not set.
        if (sound_button != null)
        {
            if (GlobalVars.sounds)
            {
                sound_button.GetComponent<Image>().sprite = sound_on;
            }
            else
            {
                sound_button.GetComponent<Image>().sprite = sound_off;
            }
        }

        if (music_button != null)
        {
            if (GlobalVars.music)
            {
                music_button.GetComponent<Image>().sprite = music_on;
            }
            else
            {
                music_button.GetComponent<Image>().sprite = music_off;
            }
        }
    }

    public void ToggleSound()
    {
        if (GlobalVars.sounds)
        {
            GlobalVars.sounds = false;
            sound_button.GetComponent<Image>().sprite = sound_off;
            PlayerPrefs.SetInt("soundoff", 0);
            PlayerPrefs.Save();
        }
        else
        {

            GlobalVars.sounds = true;
            sound_button.GetComponent<Image>().sprite = sound_on;
            PlayerPrefs.DeleteKey("soundoff");
            PlayerPrefs.Save();
        }
    }

    public void ToggleMusic()
    {

        if (GlobalVars.music)
        {
            GlobalVars.music = false;
            music_button.GetComponent<Image>().sprite = music_off;
            PlayerPrefs.SetInt("musicoff", 0);
            PlayerPrefs.Save();

        }
        else
        {
            GlobalVars.music = true;
            music_button.GetComponent<Image>().sprite = music_on;
            PlayerPrefs.DeleteKey("musicoff");
            PlayerPrefs.Save();
        }
    }

    public static void Play(string str)
    {
        if (GlobalVars.sounds)
        {
            // Every source with a matching name plays, so sources sharing a name play together,
            // and an unknown name plays nothing.
            foreach (AudioSource source in sounds)
            {
                if (source.gameObject.name == str)
                {
                    source.Play();
                }
            }
        }
    }

    public static void Play(string str, float pitch)
    {
        if (GlobalVars.sounds)
        {
            foreach (AudioSource source in sounds)
            {
                if (source.gameObject.name == str)
                {
                    // The pitch stays on the source afterwards, so a later Play(str) without a
                    // pitch uses the last pitch set.
                    source.pitch = pitch;
                    source.Play();
                }
            }
        }
    }

    /// <summary>
    /// ToggleMusic changes only the flag and the icon, so a track started here keeps playing after
    /// music is turned off.
    /// </summary>
    public static void StartMusic(string str)
    {
        if (GlobalVars.music)
        {
            foreach (AudioSource source in sounds)
            {
                if (source.gameObject.name == str)
                {
                    source.Play();
                }
            }
        }
    }
}
