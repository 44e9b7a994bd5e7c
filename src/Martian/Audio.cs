using UnityEngine;

namespace Martian
{
    public static class Audio
    {
        // Plays the clip at the main camera, where the listener is.
        public static void Play(AudioClip clip, float volume)
        {
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, volume);
        }
    }
}
