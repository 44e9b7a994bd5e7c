/*
 * Plays a birth clip on this object's AudioSource whenever the emitter's live particle count has
 * risen since the previous frame.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ParticleSound : MonoBehaviour
{
    public AudioClip OnBirthSound;
    public ParticleSystem emitter;
    private int particleNum;

    void Start () 
    {
    }

	void Update ()
    {
	    if (particleNum < emitter.particleCount)
        {
	        GetComponent<AudioSource>().clip = OnBirthSound;
	        GetComponent<AudioSource>().Play();
	    }

        particleNum = emitter.particleCount;
	}
}
