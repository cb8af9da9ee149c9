using UnityEngine;
using UnityEngine.Advertisements;

// Shows Unity Ads rewarded videos; the reward runs when the video finishes.
// isLoading is set while a video shows (SupersonicManager sets it for its own).
public class UnityAdsManager : Talmeria.Up.Singleton<UnityAdsManager>
{
    public bool isLoading { get; set; }

    public bool IsSupported()
    {
        return Advertisement.isSupported;
    }

    public bool IsReady(string placement)
    {
        return Advertisement.IsReady(placement);
    }

    public bool PlayAd(System.Action onRewarded, string placement)
    {
        if (!IsSupported() || !IsReady(placement))
            return false;

        isLoading = true;
        ShowOptions options = new ShowOptions();
        options.resultCallback = (ShowResult result) =>
        {
            isLoading = false;
            if (ShowResult.Finished == result)
                onRewarded();
        };
        Advertisement.Show(placement, options);
        return true;
    }
}
