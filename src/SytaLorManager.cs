/*
 * Singleton, set in Awake, that counts destroyed bots and shows the mission-failed panel. Each
 * OnBotDestroyed invocation raises the count and rewrites botsDestroyedTxt, and MissionFailed only
 * activates the panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SytaLorManager : MonoBehaviour
{
    public static SytaLorManager s;

    public Text botsDestroyedTxt;
    public GameObject missionFailedPanel;

    public UnityEvent OnBotDestroyed = new UnityEvent();

    private int numBotsDestroyed;

    void Awake()
    {
        s = this;
        // The listener is attached in Awake, so invocations made before Awake are not counted.
        OnBotDestroyed.AddListener(countBotDestroyed);
    }

    void countBotDestroyed()
    {
        numBotsDestroyed++;
        botsDestroyedTxt.text = "Bots Destroyed: " + numBotsDestroyed;
    }

    public void MissionFailed()
    {
        missionFailedPanel.SetActive(true);
    }
}
