/*
 * Eases the camera each frame toward a point offset from the target in the target's own frame, and
 * turns it to face a second offset point. It catches up faster when it lags far behind.
 */
using UnityEngine;

public class SmoothFollowTarget : MonoBehaviour
{
    public Transform target;
    public Vector3 positionOffset;

    public Vector3 lookAtOffset;

    private float acceleration = 2f;

    void LateUpdate()
    {
        if (target == null)
            return;

        Vector3 targetPos = target.position;

        Vector3 adjustedPositionOffset = target.rotation * positionOffset;
        Vector3 desiredPosition = targetPos + adjustedPositionOffset;

        float maxDist = adjustedPositionOffset.sqrMagnitude * 2f;

        float currDist = (transform.position - target.position).sqrMagnitude;

        // For example, an offset of length 5 gives a maxDist of 50. At 5 units away currDist is
        // 25, so adjust is 1 and the per-frame lerp fraction is 1.8 × deltaTime.
        float adjust = Mathf.Min(currDist / maxDist, 1.0f) * acceleration;

        float interpValue = 0.8f + adjust;

        transform.position = Vector3.Lerp(transform.position, desiredPosition, interpValue * Time.deltaTime);

        interpValue = 0.8f + adjust;

        Vector3 adjustedLookAtOffset = target.rotation * lookAtOffset;
        Vector3 lookAtPosition = targetPos + adjustedLookAtOffset;

        Quaternion desiredRotation = Quaternion.LookRotation(lookAtPosition - transform.position);
        transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, interpValue * Time.deltaTime);
    }
}
