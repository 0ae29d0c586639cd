/*
 * Finish-line trigger that uses up the stacked cubes one by one. Each cube tagged CollectedCubes
 * that enters turns on the UI particle and is destroyed 0.2 s later. When the entering cube is its
 * parent's only child, the level is completed: the dance trigger fires, both spline followers
 * stop, the camera swings round, the completion UI and effects play, and the completion ad counter
 * advances.
 */
using DG.Tweening;
using Dreamteck.Splines;
using UnityEngine;

public class FinalStages : MonoBehaviour
{
    private Player player;
    private GameObject camerparent;
    void Awake()
    {
        camerparent = GameObject.FindGameObjectWithTag("Cameraparent");
    }
    private void Start()
    {
        player = FindObjectOfType<Player>();
    }
    private void Update()
    {
    }
    #region collision for finishline
    public void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "CollectedCubes")
        {
            //to complete the level if there is no collected cube left under the player
            if (collision.transform.parent != null && collision.transform.parent.childCount == 1)
            {
                player.charanim.SetTrigger("Dance");
                camerparent.GetComponent<SplineFollower>().autoFollow = false;
                player.GetComponent<SplineFollower>().autoFollow = false;
                levelcompleted();
                LCAds();
            }
            //to destroy collected cube
            UIManager.instance.Particle.SetActive(true);
            // The delay lets the particle show before the cube disappears.
            Destroy(collision.gameObject, 0.2f);
        }

    }
    #endregion

    #region levelcompletions
    /// <summary>
    /// The camera's SplineFollower is disabled outright here, not just paused, so that the tween
    /// below controls its rotation.
    /// </summary>
    public void levelcompleted()
    {
        camerparent.GetComponent<SplineFollower>().enabled = false;
        // Only the Y angle changes, to GameManager.instance.camerarotateangle, over 1 second at a
        // linear pace. FastBeyond360 allows a turn of more than a full circle instead of taking
        // the shortest path.
        camerparent.transform.DORotate(new Vector3(camerparent.transform.eulerAngles.x, GameManager.instance.camerarotateangle,
            camerparent.transform.eulerAngles.z), 1, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            //to set the character y position
            player.character.transform.position = new Vector3(player.character.transform.position.x, -16.56f, player.character.transform.position.z);
        UIManager.instance.LC.SetActive(true);
        // Both completion effects start together with the panel.
        UIManager.instance.LCEffect1.Play();
        UIManager.instance.LCEffect2.Play();
        if (AudioManager.instance)
        {
            AudioManager.instance.PlayLevelComplete();
        }
    }
    #endregion
    public void LCAds()
    {
        // Same rule as the fail counter, with a separate key: every third completion shows the ad
        // and resets the count to 0.
        PlayerPrefs.SetInt("LCAds", PlayerPrefs.GetInt("LCAds", 0) + 1);
        if (PlayerPrefs.GetInt("LCAds", 0) > 2)
        {
            AdManager.manager.ShowBannerVideoBtAd();
            PlayerPrefs.SetInt("LCAds", 0);
        }
    }

}
