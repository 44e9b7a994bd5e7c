/*
 * Requests a GameDistribution ad on start for that sponsor; while the ad runs, the pause and
 * resume events subscribed in Awake and dropped in OnDestroy mute audio and freeze time.
 */
using FENTEDOR;
using UnityEngine;

namespace Martian
{
public class GameDistributionLobbyAd : MonoBehaviour
{
    void Awake()
    {
        GameDistribution.OnResumeGame += OnResumeGame;
        GameDistribution.OnPauseGame += OnPauseGame;
    }

    void OnDestroy()
    {
        GameDistribution.OnResumeGame -= OnResumeGame;
        GameDistribution.OnPauseGame -= OnPauseGame;
    }

    public void OnResumeGame()
    {
        AudioListener.volume = 1;
        Time.timeScale = 1;
    }

    public void OnPauseGame()
    {
        AudioListener.volume = 0;
        Time.timeScale = 0;
    }

    void Start()
    {
        if (GameData.s.settings.targetSponsor == Sponsor.GameDistribution)
        {
            GameDistribution.Instance.ShowAd();
        }
    }
}

}
