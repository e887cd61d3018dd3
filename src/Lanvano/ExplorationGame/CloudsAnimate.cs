/*
 * Drifts two cloud images toward a shared end point at cloudSpeed units per second. Each one jumps
 * back to its own start when it arrives, so the two stay staggered.
 */
namespace Lanvano.ExplorationGame
{
	using UnityEngine;

    public class CloudsAnimate : MonoBehaviour
    {
        public RectTransform cloud0, cloud1;
        public RectTransform endPosition, startPosition, startPosition2;

        public float cloudSpeed = 2f;
        
        void Update()
        {
            cloud0.transform.position = Vector3.MoveTowards(cloud0.transform.position, endPosition.position, cloudSpeed * Time.deltaTime);
            cloud1.transform.position = Vector3.MoveTowards(cloud1.transform.position, endPosition.position, cloudSpeed * Time.deltaTime);

            // MoveTowards returns the target itself once it is within one step, so this equality
            // holds on arrival.
            if (cloud0.transform.position == endPosition.position)
            {
                cloud0.transform.position = startPosition.position;   
            }

            if (cloud1.transform.position == endPosition.position)
            {
                cloud1.transform.position = startPosition2.position;
            }
        }
    }
}
