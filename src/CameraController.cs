/*
 * Each LateUpdate, eases the camera toward the main target, or toward a point between the main and
 * secondary targets, keeping the camera's own height.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform mainTarget;
    public Transform secondaryTarget;

    public float speed;

    private void LateUpdate()
    {
        if (mainTarget)
        {
            if (secondaryTarget)
            {
                // At t = 0.8, the point sits 80% of the way from the main target to the secondary
                // one.
                Vector3 pos = Vector3.Lerp(mainTarget.position, secondaryTarget.position, 0.8f);
                pos.y = transform.position.y;
                // A factor of speed × deltaTime gives frame-rate-dependent smoothing; once it
                // reaches 1, Lerp clamps and the camera snaps onto the point.
                transform.position = Vector3.Lerp(transform.position, pos, speed * Time.deltaTime);
            }
            else
            {
                Vector3 pos = mainTarget.position;
                pos.y = transform.position.y;
                transform.position = Vector3.Lerp(transform.position, pos, speed * Time.deltaTime);
            }
        }
    }
}
