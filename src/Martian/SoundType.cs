using UnityEngine;

namespace Martian
{
    public enum SoundType
    {
        Explosion,
        Hit
    }

    // The clips of one SoundType, kept in GameSettings.soundClips.
    [System.Serializable]
    public class SoundClips
    {
        public SoundType type;
        public AudioClip[] clips;
    }
}
