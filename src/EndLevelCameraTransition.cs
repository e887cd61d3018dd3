using UnityEngine;

/// <summary>
/// The camera's flight out of the login scene: leaves whatever it is parented to and tweens to the
/// end point over the set duration.
/// </summary>
public class EndLevelCameraTransition : MonoBehaviour
{
    public Transform endPoint;
    public float duration = 2f;

    public void StartTransition()
    {
        transform.SetParent(null);

        GoTweenConfig config = new GoTweenConfig();
        config = config.localPosition(endPoint.position, false);
        config = config.localRotation(endPoint.rotation, false);
        config = config.setEaseType(GoEaseType.QuadInOut);

        Go.to(transform, duration, config);
    }
}
