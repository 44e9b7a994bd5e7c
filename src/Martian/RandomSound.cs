/*
 * On start, has Game play a random sound of this type through the attached AudioSource.
 */
using FENTEDOR;
using UnityEngine;

namespace Martian
{
    public class RandomSound : MonoBehaviour
    {
        public SoundType type;

        void Start()
        {
            Game.s.playRandomSoundtype(type, GetComponent<AudioSource>());
        }
    }
}
