// Stand-ins for outside code the scripts use, not the real packages: the ad service (AdsManager; no ads are
// shown, a rewarded video exists only when Video_Ready says so), the waypoint-path mover asset (hoMove) and
// the minimap asset (MapMarker).
using System;
using UnityEngine;

public enum RewardType { Continue }
public enum RewardVideoResults { Complete }

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;
    public GameObject CanvasObj;
    public bool Video_Ready;
    public event Action<RewardVideoResults, RewardType, int> OnRewardedVideoCallBack;

    void Awake() { Instance = this; }
    public void HideBanner() { }
    public void OnGameComplete() { }
    public void OnGamePause() { }
    public void OnGameFail() { }
    public void OnReplayButton() { }
    public void OnHomeButton() { }
    public bool HasRewardedVideo() => Video_Ready;
    // The video plays to its end.
    public void ShowRewardedVideo(RewardType type, int value) => OnRewardedVideoCallBack?.Invoke(RewardVideoResults.Complete, type, value);
}

public class hoMove : MonoBehaviour
{
    public float speed = 5;
    public bool moveToPath;
    public Vector3[] waypoints;
    bool paused;
    int next;

    public void Pause() { paused = true; }
    public void Resume() { paused = false; }
    void Update()
    {
        if (paused || waypoints.Length == 0) return;
        transform.position = Vector3.MoveTowards(transform.position, waypoints[next], speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, waypoints[next]) < 0.01f) next = (next + 1) % waypoints.Length;
    }
}

public class MapMarker : MonoBehaviour
{
    public Sprite markerSprite;
}
