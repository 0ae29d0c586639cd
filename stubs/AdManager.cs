// Stand-in for the game's ad service, whose SDK and servers can't be had here: it shows no ad and
// only prints that one was shown.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager manager;

    void Awake()
    {
        manager = this;
    }

    public void ShowBannerVideoBtAd()
    {
        Debug.Log("ad shown");
    }
}
