/*
 * Shows a bottom banner and a rewarded video through Google Mobile Ads, and turns the reward into
 * a resumed game. Start loads both ads and hooks the shared video's events. The video reloads
 * after each close, and its button shows only while an ad is loaded and the static count is zero.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class admanager : MonoBehaviour
{
    private BannerView bannerView;
    public GameObject rewardbutton;
    private RewardBasedVideoAd rewardedad;
    private string rewardadid = "YOUR_REWARDED_AD_UNIT_ID";
    public GameObject GameplayPanel;
    public GameObject pauses;
    public GameObject boostbutton;
    public string appId = "YOUR_ADMOB_APP_ID";

    public void Start()
    {
        MobileAds.Initialize(appId);
        RequestBanner();
        rewardedad = RewardBasedVideoAd.Instance;
        requestad();
        rewardedad.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardedad.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardedad.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardedad.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    /// <summary>
    /// The video ad is shared across scenes, so this scene's handlers come off it, and its banner goes.
    /// </summary>
    void OnDestroy()
    {
        rewardedad.OnAdLoaded -= HandleRewardBasedVideoLoaded;
        rewardedad.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        rewardedad.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardedad.OnAdClosed -= HandleRewardBasedVideoClosed;
        bannerView.Destroy();
    }


    /// <summary>
    /// Runs only when the viewer earns the reward, not on every close, so the game resumes only
    /// then.
    /// </summary>
    void HandleRewardBasedVideoRewarded(object sender, Reward e)
    {
        Debug.Log("success");
        rewaard();
        rewardbutton.SetActive(false);
    }


    /// <summary>
    /// The video can play once per load, so a fresh request here gets the next one ready.
    /// </summary>
    void HandleRewardBasedVideoClosed(object sender, EventArgs e)
    {
        requestad();
    }
    void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        rewardbutton.SetActive(false);
    }
    void HandleRewardBasedVideoLoaded(object sender,EventArgs e)
    {
        rewardbutton.SetActive(true);

        // With count 0 the button shows; after one reward count is 1, so later loads keep it
        // hidden.
        if(count >= 1)
        {
            rewardbutton.SetActive(false);
        }
    }
    private void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

        // Create a 320x50 banner at the bottom of the screen.
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
        bannerView.Show();
    }
    private void requestad()
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardedad.LoadAd(request, rewardadid);
    }
    public void showrewardad()
    {
        Debug.Log("pressed");
        // A press before any ad has loaded does nothing.
        if (rewardedad.IsLoaded())
        {
            rewardedad.Show();
        }
    }

    /// <summary>
    /// Static, so it keeps its value across admanager instances and scenes while the app runs.
    /// </summary>
    public static int count = 0;

    /// <summary>
    /// Clears Spaceship.hit, sets timeScale back to 1 and shows the pause and boost objects in
    /// place of the gameplay panel.
    /// </summary>
    public void rewaard()
    {
        Spaceship.hit = false;
        manager.pausemenu = true;
        Time.timeScale = 1;
        GameplayPanel.SetActive(false);
        pauses.SetActive(true);
        boostbutton.SetActive(true);
        count++;
    }
}
