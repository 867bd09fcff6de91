/*
 * Sets up Google Mobile Ads banner, interstitial and rewarded video ads at startup, each switched
 * on by its own inspector flag. The object survives scene loads so that other scripts can reach it
 * through the static instance. Start reads ad unit ids from a text asset, then creates and loads
 * each enabled ad type and wires its event handlers. The interstitial loads a fresh ad every time
 * one is closed, and the rewarded video requests a new ad after each close. ShowInterstitial and
 * ShowVideo do nothing until the ad reports that it has loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class Admob : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start rather than Awake, so it stays null until this object's first Start has
    /// run.
    /// </summary>
    public static Admob instance = null;
    /// <summary>
    /// Must contain at least two lines separated by CRLF: the banner id first and the interstitial
    /// id second.
    /// </summary>
    public TextAsset id_file;

    public string ad_banner_id;
    public string ad_interstitial_id;
    /// <summary>
    /// Not read from id_file, so it keeps whatever value is set in the inspector.
    /// </summary>
    public string ad_video_id;

    public bool use_banners;
    public bool use_interstitials;
    public bool use_video;

    /// <summary>
    /// Prevents subscribing twice to the shared RewardBasedVideoAd singleton, which would make each
    /// event run its handler twice.
    /// </summary>
    bool rewardBasedEventHandlersSet = false;
    BannerView bannerView;
    InterstitialAd interstitial;
    public RewardBasedVideoAd rewardBasedVideo;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
        // Only "\r\n" counts as a separator, so a file saved with bare LF endings yields a single
        // entry and lines[1] throws. Blank lines are dropped, so an empty line between the ids
        // does not shift the indexes.
        string[] lines = id_file.text.Split(new[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        ad_banner_id = lines[0];
        ad_interstitial_id = lines[1];

        if (use_banners)
        {
            bannerView = new BannerView(ad_banner_id, AdSize.SmartBanner, AdPosition.Top);
            // Load the banner with the request.
            bannerView.LoadAd(new AdRequest.Builder().
                AddTestDevice("TEST_DEVICE_ID").
                AddKeyword("game").
                AddExtra("incl_cat", "games,craft").
                SetGender(Gender.Female).
                Build());
            bannerView.Show();
        }

        if (use_interstitials)
        {
            interstitial = new InterstitialAd(ad_interstitial_id);
            // Load the interstitial with the request.
            interstitial.LoadAd(new AdRequest.Builder().
                AddTestDevice("TEST_DEVICE_ID").
                AddKeyword("game").
                AddExtra("incl_cat", "games,craft").
                SetGender(Gender.Female).
                Build());
            // Every close runs HandleAdClosed, which starts loading the next interstitial.
            interstitial.OnAdClosed += HandleAdClosed;
        }



        if (use_video)
        {

            // Instance is one shared object, unlike the banner and interstitial, which are
            // constructed here with their ids.
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            if (!rewardBasedEventHandlersSet)
            {
                // Set the delegates.
                rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
                rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
                rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
                rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
                rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
                rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
                rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
                rewardBasedEventHandlersSet = true;
            }
            // Does nothing if an ad is already loaded.
            RequestRewardBasedVideo();
        }
    }

    void Update()
    {

    }

    public void HandleAdClosed(object sender, System.EventArgs args)
    {
        // An interstitial is shown once per load, so a new request goes out as soon as the
        // previous ad closes. That way the next ShowInterstitial can find a loaded ad.
        interstitial.LoadAd(new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID").AddKeyword("game").AddExtra("incl_cat", "games,craft").SetGender(Gender.Female).Build());
    }

    public void LoadInterstitial()
    {
        interstitial.LoadAd(new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID").AddKeyword("game").AddExtra("incl_cat", "games,craft").SetGender(Gender.Female).Build());
    }

    public void ShowInterstitial()
    {
        // If loading has not finished, the call is simply dropped and nothing is queued.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    void OnApplicationQuit()
    {
        if (use_banners)
        {
            // Only the banner is destroyed here, and only when banners were enabled, because
            // bannerView is created only in that case.
            bannerView.Destroy();
        }
    }

    /// <summary>
    /// Returns true when any element equals str. The loop never breaks early, so it always scans
    /// the whole array, and an empty array gives false.
    /// </summary>
    bool IsOnList(string str, string[] list)
    {
        bool on_list = false;

        foreach (string e in list)
        {
            if (e.Equals(str)) on_list = true;
        }

        return on_list;
    }

    //Video

    private void RequestRewardBasedVideo()
    {
        // Keeps an ad that is already loaded and waiting to be shown from being replaced.
        if (!rewardBasedVideo.IsLoaded())
        {
            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder().Build();
            // Load the rewarded video ad with the request.
            rewardBasedVideo.LoadAd(request, ad_video_id);
        }
    }

    public void ShowVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    //Video
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // Amount is a double, and flooring drops the fraction: 2.9 becomes 2.
        int gold_earned = Mathf.FloorToInt((float)args.Amount);

        if (GameCore.instance != null)
        {

        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        // Requests the next rewarded video right after the close, so one is ready for the next
        // ShowVideo.
        RequestRewardBasedVideo();
        if (GameCore.instance != null)
        {
        }
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, System.EventArgs args)
    {
        if (GameCore.instance != null)
        {
        }

    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        if (GameCore.instance != null)
        {
        }

    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        if (GameCore.instance != null)
        {
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        if (GameCore.instance != null)
        {
        }
    }
}
