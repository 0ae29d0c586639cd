/*
 * Keeps a cube that is stacked under the player resting on the ground, and grows the stack when it
 * touches a loose cube. Every frame, while its parent is tagged Player, it casts a ray straight
 * down and picks Rigidbody constraints by the height it measures. When it collides with a cube
 * tagged CollectedCubes, it reparents that cube under its own parent, snaps it to a height set by
 * the player's child count, and fires the jump trigger, a sound and a short particle burst.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Collectingcubes : MonoBehaviour
{
    private float count = 0.05f;
    public Player player;
    public UIManager UI;
    private float dis;
    /// <summary>
    /// Counts collections made by this one cube instance, and is only logged.
    /// </summary>
    private int collected;
    private void Start()
    {
        // Player and UIManager are looked up once, so both must already be in the scene when Start
        // runs.
        player = FindObjectOfType<Player>();
        if (FindObjectOfType<UIManager>())
        {
            UI=FindObjectOfType<UIManager>();
        }

    }

    private void Update()
    {
        RaycastHit hit;
        //to get collectingcubes stick to floor
        if (Physics.Raycast(transform.position, -Vector3.up, out hit, 500)&&transform.parent!=null && transform.parent.gameObject.tag == "Player")
        {
            // Height of this cube above whatever the downward ray hit, limited to 500 units of
            // search.
            dis = Vector3.Distance(transform.position, hit.point);
            {
                // Above 1.88 units only Y movement stays free, so the cube can fall back down; at
                // or below it, all position axes are frozen so the stack stays put.
                if(dis>1.88f)
                {
                    gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

                
                }
                else
                {
                    gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY;
                    
                }

            }
          
        }
    }


    public void OnCollisionEnter(Collision collision)
    {
        // Only a cube that is already parented collects, and only cubes with a parent not tagged
        // Player.
        if (transform.parent != null && collision.gameObject.tag == "CollectedCubes" && collision.transform.parent != null && collision.transform.parent.gameObject.tag != "Player")
        {
            {
                // Two loose cubes are not enough here: the one doing the collecting must already
                // have a parent, which ties growth to the existing stack.
                collected++;
                Debug.Log(collected);
                collision.transform.parent = transform.parent;
                // The height grows by 0.053 per child of the player. For example, 4 children give
                // 3 × 0.053 = 0.159, and Mathf.Abs keeps the value positive if there are no
                // children (-0.053 becomes 0.053).
                float posy = ((player.transform.childCount - 1) * 0.053f);//to get the position of collecting cubes that to attached to player
                // The 0.001-second tween makes the move effectively instant while still going
                // through DOTween.
                collision.transform.DOLocalMove(new Vector3(0, Mathf.Abs(posy), 0), 0.001f);
                player.charanim.SetTrigger("Jump");
                // The collector's position is frozen again so the impact does not push the stack.
                gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY;
                if (AudioManager.instance)
                {
                    AudioManager.instance.PlayRotationSound();
                }
                StartCoroutine(paticleON());
            }
        }
    }

    #region trailparticle
    /// <summary>
    /// Shows the UI particle, then chains paticleOFF, which waits a further 0.5 s, so the particle
    /// stays visible for about one second in total.
    /// </summary>
    public IEnumerator paticleON()
    {
        UI.Particle.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(paticleOFF());
    }
    public IEnumerator paticleOFF()
    {
        yield return new WaitForSeconds(0.5f);
        UI.Particle.SetActive(false);
    }
    #endregion
}
