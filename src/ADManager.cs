/*
 * Keeps a single ad controller alive across scenes and drives two ad libraries: Google Mobile Ads
 * for banners, an interstitial and a rewarded video, and Unity Ads for full-screen and rewarded
 * placements. Start sets the unit and game IDs, then builds and preloads every banner hidden,
 * loads the interstitial, and shows two banners. After that, callers only toggle the preloaded
 * banners or trigger full-screen ads. Every show path is gated on the RemoveAD value in
 * PlayerPrefs being 0, so a nonzero value stops new ads but does not hide banners already on
 * screen.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class ADManager : MonoBehaviour
{
    private RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Singleton backing field, set by whichever runs first: the first Awake or the Instance
    /// getter.
    /// </summary>
    private static ADManager _instance;
    private InterstitialAd interstitial;
    private BannerView bannerViewSmart;
    private BannerView bannerViewTopLeft;
    private BannerView bannerViewTopRight;
    private BannerView bannerViewBottomLeft;
    private BannerView bannerViewBottomRight;
    private BannerView bannerViewTopLeftLarge;
    private BannerView bannerViewTopRightLarge;
    private BannerView bannerViewBottomLeftLarge;
    private BannerView bannerViewBottomRightLarge;
    private string bannerTL;
    private string bannerTR;
    private string bannerBL;
    private string bannerBR;
    private string interstitialID;
    private string rewardedVideoID;
    private string unityID;
    private string ironSourceID;
    /// <summary>
    /// Custom size shared by the four large banners in place of a standard AdSize.
    /// </summary>
    private int largeBannerWidth = 280;
    private int largeBannerHeight = 250;

    /// <summary>
    /// Searches the scene when Awake has not yet run, and marks the found object persistent. It
    /// returns null when no ADManager exists, which is why callers such as loading test it before
    /// use.
    /// </summary>
    public static ADManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ADManager>();
                if (_instance)
                    DontDestroyOnLoad(_instance.gameObject);
            }
            return ADManager._instance;
        }
    }

    /// <summary>
    /// The first instance persists across scene loads. A later duplicate destroys its own
    /// GameObject, so scenes that each contain an ADManager end up with one.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != _instance)
                Destroy(this.gameObject);
        }
        MobileAds.Initialize("");
    }

    /// <summary>
    /// The IDs must be set before the two initializers run, because the BannerView, InterstitialAd
    /// and Advertisement calls read these fields when they are built.
    /// </summary>
    private void Start()
    {
        bannerTL = "YOUR_ADMOB_BANNER_UNIT_ID";
        bannerTR = "YOUR_ADMOB_BANNER_UNIT_ID";
        bannerBL = "YOUR_ADMOB_BANNER_UNIT_ID";
        bannerBR = "YOUR_ADMOB_BANNER_UNIT_ID";
        interstitialID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
        unityID = "YOUR_UNITY_ADS_GAME_ID";
        rewardedVideoID = "";
        InitilizeAdmob();
        InitilizeUnity();
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Only these two banners become visible at startup. The rest stay hidden until their Show
        // method is called.
        ShowBannerTopLeft();
        ShowBannerTopRightLarge();
        RequestInterstitial();
    }

    private void InitilizeUnity()
    {
        // The second argument turns Unity Ads test mode off.
        Advertisement.Initialize(unityID, false);
    }
    /// <summary>
    /// Creates each BannerView, loads its ad at once and then hides it, so a later Show reveals an
    /// ad that was already requested. The small and large banners at one corner share a unit ID and
    /// differ only in size, and the smart banner reuses the top-left ID.
    /// </summary>
    public void InitilizeAdmob()
    {
        this.bannerViewSmart = new BannerView(bannerTL, AdSize.SmartBanner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        bannerViewSmart.LoadAd(request);
        bannerViewSmart.Hide();

        this.bannerViewTopLeft = new BannerView(bannerTL, AdSize.Banner, AdPosition.TopLeft);
        AdRequest request1 = new AdRequest.Builder().Build();
        bannerViewTopLeft.LoadAd(request1);
        bannerViewTopLeft.Hide();

        this.bannerViewTopRight = new BannerView(bannerTR, AdSize.Banner, AdPosition.TopRight);
        AdRequest request2 = new AdRequest.Builder().Build();
        bannerViewTopRight.LoadAd(request2);
        bannerViewTopRight.Hide();

        this.bannerViewBottomLeft = new BannerView(bannerBL, AdSize.Banner, AdPosition.BottomLeft);
        AdRequest request3 = new AdRequest.Builder().Build();
        bannerViewBottomLeft.LoadAd(request3);
        bannerViewBottomLeft.Hide();

        this.bannerViewBottomRight = new BannerView(bannerBR, AdSize.Banner, AdPosition.BottomRight);
        AdRequest request4 = new AdRequest.Builder().Build();
        bannerViewBottomRight.LoadAd(request4);
        bannerViewBottomRight.Hide();

        this.bannerViewTopLeftLarge = new BannerView(bannerTL, new AdSize(largeBannerWidth, largeBannerHeight), AdPosition.TopLeft);
        AdRequest request5 = new AdRequest.Builder().Build();
        bannerViewTopLeftLarge.LoadAd(request5);
        bannerViewTopLeftLarge.Hide();

        this.bannerViewTopRightLarge = new BannerView(bannerTR, new AdSize(largeBannerWidth, largeBannerHeight), AdPosition.TopRight);
        AdRequest request6 = new AdRequest.Builder().Build();
        bannerViewTopRightLarge.LoadAd(request6);
        bannerViewTopRightLarge.Hide();

        this.bannerViewBottomLeftLarge = new BannerView(bannerBL, new AdSize(largeBannerWidth, largeBannerHeight), AdPosition.BottomLeft);
        AdRequest request7 = new AdRequest.Builder().Build();
        bannerViewBottomLeftLarge.LoadAd(request7);
        bannerViewBottomLeftLarge.Hide();

        this.bannerViewBottomRightLarge = new BannerView(bannerBR, new AdSize(largeBannerWidth, largeBannerHeight), AdPosition.BottomRight);
        AdRequest request8 = new AdRequest.Builder().Build();
        bannerViewBottomRightLarge.LoadAd(request8);
        bannerViewBottomRightLarge.Hide();

        // The interstitial is loaded here and loaded again from Start through RequestInterstitial.
        this.interstitial = new InterstitialAd(interstitialID);
        AdRequest request9 = new AdRequest.Builder().Build();
        interstitial.LoadAd(request9);

        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        RequestRewardBasedVideo();
    }

    /// <summary>
    /// Loads into the shared RewardBasedVideoAd singleton under rewardedVideoID. No result handler
    /// is attached here, and rewards are granted only through the Unity Ads path in ShowRewarded.
    /// </summary>
    public void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();

        // Load the rewarded video ad with the request.
        this.rewardBasedVideo.LoadAd(request, rewardedVideoID);
    }
    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    public void ShowBannerTopLeft()
    {
        // GetInt returns 0 for a key that was never saved, so ads show until something stores a
        // nonzero RemoveAD.
        if ((PlayerPrefs.GetInt("RemoveAD") == 0))
        {
            bannerViewTopLeft.Show();
        }
    }

    public void ShowBannerTopRight()
    {
        if ((PlayerPrefs.GetInt("RemoveAD") == 0))
        {
            bannerViewTopRight.Show();
        }
    }

    public void ShowBannerBottomLeft()
    {
        if ((PlayerPrefs.GetInt("RemoveAD") == 0))
        {
            bannerViewBottomLeft.Show();
        }
    }

    public void ShowBannerBottomRight()
    {
        if ((PlayerPrefs.GetInt("RemoveAD") == 0))
        {
            bannerViewBottomRight.Show();
        }
    }

    public void ShowBannerTopLeftLarge()
    {
        if ((PlayerPrefs.GetInt("RemoveAD") == 0))
        {
            bannerViewTopLeftLarge.Show();
        }
    }

    public void ShowBannerTopRightLarge()
    {
        if ((PlayerPrefs.GetInt("RemoveAD") == 0))
        {
            bannerViewTopRightLarge.Show();
        }
    }

    public void ShowBannerBottomLeftLarge()
    {
        if ((PlayerPrefs.GetInt("RemoveAD") == 0))
        {
            bannerViewBottomLeftLarge.Show();
        }
    }

    public void ShowBannerBottomRightLarge()
    {
        if ((PlayerPrefs.GetInt("RemoveAD") == 0))
        {
            bannerViewBottomRightLarge.Show();
        }
    }

    public void ShowBannerSmart()
    {
        if ((PlayerPrefs.GetInt("RemoveAD") == 0))
        {
            bannerViewSmart.Show();
        }
    }

    /// <summary>
    /// Hiding is not gated on RemoveAD, so a banner can still be taken down after the flag changes.
    /// </summary>
    public void HideBannerTopLeft()
    {
        bannerViewTopLeft.Hide();
    }

    public void HideBannerTopRight()
    {
        bannerViewTopRight.Hide();
    }

    public void HideBannerBottomLeft()
    {
        bannerViewBottomLeft.Hide();
    }

    public void HideBannerBottomRight()
    {
        bannerViewBottomRight.Hide();
    }

    public void HideBannerTopLeftLarge()
    {
        bannerViewTopLeftLarge.Hide();
    }

    public void HideBannerTopRightLarge()
    {
        bannerViewTopRightLarge.Hide();
    }

    public void HideBannerBottomLeftLarge()
    {
        bannerViewBottomLeftLarge.Hide();
    }

    public void HideBannerBottomRightLarge()
    {
        bannerViewBottomRightLarge.Hide();
    }

    public void HideBannerSmart()
    {
        bannerViewSmart.Hide();
    }

    /// <summary>
    /// Reuses the existing InterstitialAd object with a fresh request.
    /// </summary>
    private void RequestInterstitial()
    {

        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    /// <summary>
    /// Shows the interstitial only if one is already loaded, then requests the next one. When
    /// nothing is loaded, or ads are removed, it still issues a new request.
    /// </summary>
    public void ShowInterstitial()
    {
            if ((PlayerPrefs.GetInt("RemoveAD") == 0) && interstitial.IsLoaded())
            {
                interstitial.Show();
                RequestInterstitial();
            }
            RequestInterstitial();
    }

    /// <summary>
    /// Releases the native interstitial and replaces it with a new, unloaded one under the same ID.
    /// IsLoaded stays false until a request is made, which ShowInterstitial does. Nothing happens
    /// when RemoveAD is nonzero.
    /// </summary>
    public void DestroyInterstitial()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            interstitial.Destroy();
            interstitial = new InterstitialAd(interstitialID);
        }
    }

    /// <summary>
    /// Prefers the default Unity Ads placement and falls back to the AdMob interstitial when Unity
    /// Ads is not ready.
    /// </summary>
    public void GamePlay()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            if (Advertisement.IsReady())
            {

                Advertisement.Show();

            }
            else
            {
                ShowInterstitial();
            }
        }
    }

    /// <summary>
    /// Unlike GamePlay, Exit and BackPress have no fallback, so nothing shows if Unity Ads is not
    /// ready.
    /// </summary>
    public void Exit()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            if (Advertisement.IsReady())
            {

                Advertisement.Show();

            }
        }
    }


    public void BackPress()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
        }
    }

    /// <summary>
    /// Shows the Unity Ads placement named rewardedVideo with RewardedVideoEvent as its result
    /// callback. If that placement is not ready, nothing is shown and no reward is given.
    /// </summary>
    public void ShowRewarded()
    {
        if (PlayerPrefs.GetInt("RemoveAD") == 0)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = RewardedVideoEvent };
                Advertisement.Show("rewardedVideo", options);
            }
        }
    }
    /// <summary>
    /// Grants coins only for a finished view; skipped or failed results add nothing. For example, a
    /// TotalCoin of 1200 becomes 1700.
    /// </summary>
    private void RewardedVideoEvent(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            PlayerPrefs.SetInt("TotalCoin", PlayerPrefs.GetInt("TotalCoin") + 500);
        }
    }

}
