using UnityEngine;

namespace Martian
{
    /// <summary>
    /// Makes asteroids from its prefab at random places in its field, a box of fieldSize around it.
    /// </summary>
    public class AsteroidManager : MonoBehaviour
    {
        public static AsteroidManager s;

        public GameObject asteroidPrefab;
        public Vector3 fieldSize = new Vector3(1000, 0, 1000);

        void Awake()
        {
            s = this;
        }

        public void createAsteroid()
        {
            Vector3 pos = transform.position + new Vector3(
                Random.Range(-0.5f, 0.5f) * fieldSize.x,
                Random.Range(-0.5f, 0.5f) * fieldSize.y,
                Random.Range(-0.5f, 0.5f) * fieldSize.z);
            Instantiate(asteroidPrefab, pos, Quaternion.Euler(0, Random.Range(0f, 360f), 0));
        }
    }
}
