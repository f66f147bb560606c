using UnityEngine;
using UnityUtilities;

/// <summary>
/// Joins the game's panels to UnityUtilities.AdManager's interstitial; a single instance survives
/// scene loads.
/// </summary>
public class ADController : MonoBehaviour
{
    public static ADController Init;

    public bool IsFullVisible
    {
        get
        {
            return AdManager.Instance != null && AdManager.Instance.IsFullVisible;
        }
    }

    private void Awake()
    {
        if (Init == null)
        {
            DontDestroyOnLoad(gameObject);
            Init = this;
        }
        else if (Init != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Asks AdManager for a fresh interstitial, shown as soon as it loads; percentage is passed on.
    /// </summary>
    public void RefreshFullAd(int percentage)
    {
        if (AdManager.Instance != null)
        {
            AdManager.Instance.RequestFullscreen(AdProviderName.Admob, percentage, true);
        }
    }
}
