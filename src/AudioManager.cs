/*
 * Plays one-shot sound effects by type on one shared AudioSource. At wake, the Sounds list is
 * indexed into a dictionary by type. Play returns early when the sound setting is off, and
 * otherwise plays the clip found for that type.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Resources;

public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    public enum SoundType
    {
        ButtonClick,
        EndMatch,
        PlayerWin,
        PutTile,
        AllFivesTurnScore,
    }

    [System.Serializable]
    public class SoundRef
    {
        public SoundType Type;
        public AudioClip Clip;
    }

    public AudioSource Source;
    public List<SoundRef> Sounds = new List<SoundRef>();

    Dictionary<SoundType, SoundRef> cache = new Dictionary<SoundType, SoundRef>();

    protected override void OnAwake()
    {
        foreach (var sound in Sounds)
        {
            // When two entries share a type, the later one overwrites the earlier; a type with no
            // entry is never played.
            cache[sound.Type] = sound;
        }

        base.OnAwake();
    }

    public void Play(SoundType type)
    {
        if (!Settings.Instance.IsSound)
        {
            return;
        }

        SoundRef soundRef;
        if (cache.TryGetValue(type, out soundRef))
        {
            this.Source.PlayOneShot(soundRef.Clip);
        }
    }
}
