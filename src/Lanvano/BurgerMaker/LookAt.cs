using UnityEngine;

namespace Lanvano.BurgerMaker
{
    /// <summary>
    /// Turns the head towards target while looking, and back to its rest pose otherwise, at speed
    /// degrees a second.
    /// </summary>
    public class LookAt : MonoBehaviour
    {
        public Transform head;
        public float speed = 180f;

        public Vector3 target;
        public bool looking;

        Quaternion restRotation;

        void Awake()
        {
            restRotation = head.localRotation;
        }

        void LateUpdate()
        {
            Quaternion wanted = restRotation;
            if (looking)
                wanted = Quaternion.Inverse(head.parent.rotation) * Quaternion.LookRotation(target - head.position);

            head.localRotation = Quaternion.RotateTowards(head.localRotation, wanted, speed * Time.deltaTime);
        }
    }
}
