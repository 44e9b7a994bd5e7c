/*
 * Accumulates heat from hits and, once heat passes heatExplode, asks AsteroidManager for a new
 * asteroid, runs the Exploder effect and spawns extra objects and orbs.
 */
using UnityEngine;

namespace Martian
{
public class Asteroid : MonoBehaviour
{
    public float heatExplode = 100;
    public GameObject[] spawnOnExplode;

    public GameObject orbPrefab;

    float heat;
    public float Heat
    {
        get
        {
            return heat;
        }
        set
        {
            heat = value;
            if(heat > heatExplode)
            {
                explode();
            }
        }
    }

    public void doHit(float dmg)
    {
        // Damage is divided by the squared scale length: at scale (1,1,1) sqrMagnitude is 3, so 10
        // damage adds 1 heat.
        Heat += dmg * 0.3f/transform.localScale.sqrMagnitude;
    }

    public void explode()
    {
        if(AsteroidManager.s)
        {
            AsteroidManager.s.createAsteroid();
        }

        Exploder.ExploderObject exOb = GetComponent<Exploder.ExploderObject>();
        if (exOb)
        {
            exOb.ExplodeObject(gameObject);
        }

        foreach(GameObject go in spawnOnExplode)
        {
            Instantiate(go, transform.position, transform.rotation);
        }

        // Orb count grows with sqrMagnitude squared: scale (1,1,1) gives 1 + 9 = 10 orbs, and 0.5
        // on each axis gives 1 + round(0.5625) = 2.
        int numOrbs = 1 + Mathf.RoundToInt(transform.localScale.sqrMagnitude * transform.localScale.sqrMagnitude);
        for (int i = 0; i < numOrbs; i++)
        {
            Instantiate(orbPrefab, transform.position, transform.rotation);
        }
    }
}

}
