// Stand-in for the Dreamteck Splines library: a SplineFollower on a track that is a straight line
// along z.
using UnityEngine;

namespace Dreamteck.Splines;

public class SplineFollower : MonoBehaviour
{
    public bool autoFollow;
    public float followSpeed;

    void Update()
    {
        if (autoFollow)
        {
            var p = transform.position;
            p.z += followSpeed * Time.deltaTime;
            transform.position = p;
        }
    }
}
