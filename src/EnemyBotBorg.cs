using UnityEngine;

public class EnemyBotBorg : MonoBehaviour
{
    private static int cID;
    private int id;

    private void OnDestroy()
    {
        // This runs on every destruction, scene unloads included, so the counter hears those too.
        SytaLorManager.s.OnBotDestroyed.Invoke();
    }

    // Start is called before the first frame update
    void Start()
    {
        id = ++cID;
    }

}
