// Stand-in for the SoundManager audio asset. Plays nothing aloud: it keeps which clips were played,
// the loops on each object's own AudioSource, and whether sound effects are muted.
using System.Collections.Generic;
using UnityEngine;

public static class SoundManager
{
    static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    public static bool sfxMuted;
    // The one-shot effects played, newest last.
    public static List<string> played = new List<string>();

    public static AudioClip Load(string name)
    {
        AudioClip c;
        if (!clips.TryGetValue(name, out c)) clips[name] = c = new AudioClip { name = name };
        return c;
    }

    public static void PlaySFX(AudioClip clip, float volume, float pitch)
    {
        if (!sfxMuted && clip != null) played.Add(clip.name);
    }

    // Plays the clip on that object's own AudioSource, looped or once.
    public static void PlaySFX(GameObject on, AudioClip clip, bool loop, float volume)
    {
        AudioSource s = on.GetComponent<AudioSource>() ?? on.AddComponent<AudioSource>();
        s.clip = clip;
        s.loop = loop;
        s.volume = volume;
        s.mute = sfxMuted;
        s.Play();
    }

    // At most one effect of a cap id plays at a time; the stand-in has no duration, so it plays each.
    public static void PlayCappedSFX(AudioClip clip, string capId, float volume, float pitch) { PlaySFX(clip, volume, pitch); }

    public static AudioSource PlaySFXLoop(GameObject on, AudioClip clip, bool tillDestroy, float volume, float pitch)
    {
        AudioSource s = on.GetComponent<AudioSource>() ?? on.AddComponent<AudioSource>();
        s.clip = clip;
        s.loop = true;
        s.volume = volume;
        s.pitch = pitch;
        s.mute = sfxMuted;
        s.Play();
        return s;
    }

    public static void StopSFXObject(GameObject on)
    {
        if (on == null) return;
        AudioSource s = on.GetComponent<AudioSource>();
        if (s != null) s.Stop();
    }

    public static bool MuteSFX() { MuteSFX(!sfxMuted); return sfxMuted; }

    public static void MuteSFX(bool mute)
    {
        sfxMuted = mute;
        foreach (Component c in Engine.all)
            if (c is AudioSource && c.gameObject.GetComponent("MusicManager") == null) ((AudioSource)c).mute = mute;
    }
}
