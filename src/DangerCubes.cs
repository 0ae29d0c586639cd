/*
 * Obstacle that strips cubes from the player's stack. When a cube tagged CollectedCubes hits it,
 * the cube is unparented and its Y constraint is released so it falls. If that cube was its
 * parent's only child, the level fails. The fail animation plays, both the camera and player
 * spline followers stop, the fail panel and sound come on, and the persistent ad counter advances.
 */
using Dreamteck.Splines;
using UnityEngine;

public class DangerCubes : MonoBehaviour
{
    private Player player;
    private GameObject camerparent;
    void Awake()
    {
        camerparent=GameObject.FindGameObjectWithTag("Cameraparent");
    }
    private void Start()
    {
        player = FindObjectOfType<Player>();
    }
    private void Update()
    {
    }
    #region collision for obstacles
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "CollectedCubes")
        {
            //to fail the level if there is no colleted cube under the player
            if (collision.transform.parent != null && collision.transform.parent.childCount == 1)
            {
                player.charanim.SetTrigger("Fail");
                camerparent.GetComponent<SplineFollower>().autoFollow = false;
                player.GetComponent<SplineFollower>().autoFollow = false;
                UIManager.instance.LF.SetActive(true);
                LFAds();
                if (AudioManager.instance)
                {
                    AudioManager.instance.PlayLevelFail();
                }
            }
            //to drop the cube
            collision.gameObject.transform.parent = null;
            // Only the FreezePositionY bit is cleared; X/Z position and rotation stay frozen, so
            // the cube drops straight down.
            collision.gameObject.GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezePositionY;
        }
    }

    #endregion
    public void LFAds()
    {
        // The counter is kept in PlayerPrefs across sessions. Fails 1 and 2 show nothing; on fail
        // 3 the count becomes 3 > 2, the ad is shown and the counter resets to 0.
        PlayerPrefs.SetInt("LFAds", PlayerPrefs.GetInt("LFAds", 0) + 1);
        if (PlayerPrefs.GetInt("LFAds", 0) > 2)
        {
            AdManager.manager.ShowBannerVideoBtAd();
            PlayerPrefs.SetInt("LFAds", 0);
        }
    }
}
