// Stand-in for the Supersonic rewarded-video SDK (Supersonic.Agent, SupersonicEvents, SupersonicPlacement,
// SupersonicError; a plain stand-in written from the game's callers). After init a video is available;
// showing one raises opened, start, end, rewarded (same placement name) and closed at once; one that a test
// has the player close early raises opened, start and closed.
using System;
using UnityEngine;

public static class Supersonic
{
    public static SupersonicAgent Agent { get; } = new SupersonicAgent();
}

public class SupersonicAgent
{
    bool rewardedVideoReady;

    /// <summary>Set by a test: the player closes the videos before they end, so no reward comes.</summary>
    public bool closedEarlyForTest;

    public void start() { Debug.Log("Supersonic started"); }

    public void initRewardedVideo(string appKey, string userId)
    {
        rewardedVideoReady = true;
        SupersonicEvents.RaiseInitSuccess();
    }

    public bool isRewardedVideoAvailable() { return rewardedVideoReady; }

    public void showRewardedVideo(string placementName)
    {
        if (!rewardedVideoReady) { Debug.Log("Supersonic: no rewarded video to show"); return; }
        Debug.Log("Supersonic: showing rewarded video " + placementName);
        SupersonicEvents.RaiseShown(new SupersonicPlacement(placementName, "reward", 1), closedEarlyForTest);
    }

    // Nothing here runs in the background, so pause and resume have nothing to do.
    public void onPause() { }
    public void onResume() { }
}

public static class SupersonicEvents
{
    public static event Action onRewardedVideoInitSuccessEvent;
    public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onVideoAvailabilityChangedEvent;
    public static event Action onVideoStartEvent;
    public static event Action onVideoEndEvent;

    internal static void RaiseInitSuccess() { onRewardedVideoInitSuccessEvent?.Invoke(); onVideoAvailabilityChangedEvent?.Invoke(true); }

    internal static void RaiseShown(SupersonicPlacement placement, bool closedEarly)
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onVideoStartEvent?.Invoke();
        if (!closedEarly)
        {
            onVideoEndEvent?.Invoke();
            onRewardedVideoAdRewardedEvent?.Invoke(placement);
        }
        onRewardedVideoAdClosedEvent?.Invoke();
    }
}

public class SupersonicPlacement
{
    readonly string placementName, rewardName;
    readonly int rewardAmount;

    public SupersonicPlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName; this.rewardName = rewardName; this.rewardAmount = rewardAmount;
    }

    public string getPlacementName() { return placementName; }
    public string getRewardName() { return rewardName; }
    public int getRewardAmount() { return rewardAmount; }
}

/// <summary>Passed to onRewardedVideoInitFailEvent, which this stand-in never raises (init always succeeds).</summary>
public class SupersonicError { }
