// Stand-in for the GameDistribution ad SDK, written from the callers in src/. No ad service is contacted: ShowAd
// raises OnPauseGame, and OnResumeGame when the pretend ad ends after adLength seconds of real time.
using System;
using UnityEngine;

public class GameDistribution : MonoBehaviour {
    public static event Action OnPauseGame, OnResumeGame;
    static GameDistribution instance;
    public static GameDistribution Instance => instance ? instance : (instance = new GameObject("GameDistribution").AddComponent<GameDistribution>());
    public float adLength = 2;
    [NonSerialized] float adLeft = -1;
    public bool isShowingAd => adLeft >= 0;
    void Awake() { instance = this; DontDestroyOnLoad(gameObject); }
    public void ShowAd() {
        if (isShowingAd) return;
        adLeft = adLength;
        OnPauseGame?.Invoke();
    }
    void Update() {
        if (!isShowingAd) return;
        adLeft -= Time.unscaledDeltaTime;
        if (adLeft <= 0) { adLeft = -1; OnResumeGame?.Invoke(); }
    }
}
