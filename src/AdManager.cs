using UnityEngine;

/// <summary>
/// Main menu component that sets how many ad features are on, and starts the ad SDK.
/// </summary>
public class AdManager : MonoBehaviour
{
    // 0 no ads, 1 interstitials only, 2 to 4 also rewarded ads, ad-locked levels and faster animals.
    public static int displayStatus;

    public int status;

    void Awake()
    {
        displayStatus = status;
    }

    void Start()
    {
        com.brirevio.ad.SuperSDK.getInstance().initAd(this.transform.name);
    }
}
