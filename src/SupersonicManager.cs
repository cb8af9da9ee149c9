/*
 * Serves rewarded video ads through the Supersonic agent. Start initializes it with the device
 * identifier as user ID, and OnEnable and OnDisable attach and detach the event handlers.
 * ShowRewardedVideo plays an ad when one is available. Closing or rewarding an ad clears
 * UnityAdsManager's loading flag, and a reward grants a buff or a buddy skill depending on the
 * placement name. App pause and resume are forwarded to the agent.
 */
using UnityEngine;
using Talmeria.Up;

public class SupersonicManager : Singleton<SupersonicManager> {
    
    // Use this for initialization
    void Start () {
        Supersonic.Agent.start();
        string _userId = SystemInfo.deviceUniqueIdentifier;
        string _appKey = "YOUR_SUPERSONIC_APP_KEY";
        Supersonic.Agent.initRewardedVideo(_appKey, _userId);
    }

    void OnEnable() {
        // Each += here has a matching -= in OnDisable, so re-enabling the object does not add a
        // second handler and a disabled object receives no ad events.
        SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent += VideoStartEvent;
        SupersonicEvents.onVideoEndEvent += VideoEndEvent;
    }

    void OnDisable() {
        SupersonicEvents.onRewardedVideoInitSuccessEvent -= RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent -= RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        SupersonicEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        SupersonicEvents.onVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent -= VideoStartEvent;
        SupersonicEvents.onVideoEndEvent -= VideoEndEvent;
    }

    // Update is called once per frame
    void Update () {
    
    }

    /// <summary>
    /// Returns false, showing nothing, when no video is ready. Otherwise it marks UnityAdsManager
    /// as loading, and RewardedVideoAdClosedEvent clears that, rewarded or not.
    /// </summary>
    public bool ShowRewardedVideo(string placementName) {
        if (Supersonic.Agent.isRewardedVideoAvailable()) {
            Singleton<UnityAdsManager>.Instance.isLoading = true;
            Supersonic.Agent.showRewardedVideo(placementName);
            Debug.Log("showRewardedVideo true");
            return true;
        }
        Debug.Log("showRewardedVideo false");
        return false;
    }

    void RewardedVideoInitSuccessEvent() {
        Debug.Log("RewardedVideoInitSuccessEvent");
    }

    void RewardedVideoInitFailEvent(SupersonicError error) {
        Debug.Log("RewardedVideoInitFailEvent");
    }

    void RewardedVideoAdOpenedEvent() {
        Debug.Log("RewardedVideoAdOpenedEvent");
    }

    void RewardedVideoAdClosedEvent() {
        // Clears the loading flag whether or not a reward was granted, so the flag set in
        // ShowRewardedVideo does not stay on.
        Debug.Log("RewardedVideoAdClosedEvent");
        Singleton<UnityAdsManager>.Instance.isLoading = false;
    }

    void VideoAvailabilityChangedEvent(bool available) {
        Debug.Log("VideoAvailabilityChangedEvent : " + available);
    }

    void VideoStartEvent() {
        Debug.Log("VideoStartEvent");
    }

    void VideoEndEvent() {
        Debug.Log("VideoEndEvent");
    }

    void RewardedVideoAdRewardedEvent(SupersonicPlacement placement) {

        Debug.Log("RewardedVideoAdRewardedEvent : " + placement.getPlacementName() + " : " + placement.getRewardName() + " : " + placement.getRewardAmount());
        Singleton<UnityAdsManager>.Instance.isLoading = false;
        // Only the placements "BuffIcon" and "AddBuddySkill" grant anything, and the match is
        // case-sensitive. Any other name only clears the loading flag.
        if(string.Compare(placement.getPlacementName(), "BuffIcon") == 0) {
            Singleton<GamePlayManager>.Instance.AddBuff();
        } else if (string.Compare(placement.getPlacementName(), "AddBuddySkill") == 0) {
            Singleton<GamePlayManager>.Instance.AddBuddySkill();
        }
    }

    void OnApplicationPause(bool isPaused) {
        Debug.Log("OnApplicationPause = " + isPaused);
        // Unity passes true when the app goes to the background and false when it returns.
        if (isPaused) {
            Supersonic.Agent.onPause();
        } else {
            Supersonic.Agent.onResume();
        }
    }
}
