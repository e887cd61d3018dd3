using UnityEngine;

namespace Lanvano.SteeringBehaviours
{
    /// <summary>
    /// State of a steered agent: its limits and its current velocity.
    /// </summary>
    public abstract class AbstractVehicle : MonoBehaviour
    {
        public float maxSpeed         = 5;
        public float maxForce         = 1;
        public float stoppingDistance = 2;

        public Vector3 velocity = Vector3.zero;

        public Vector3 Velocity
        {
            get { return velocity; }
        }

        public static float Distance(AbstractVehicle a, AbstractVehicle b)
        {
            return Vector3.Distance(a.transform.position, b.transform.position);
        }
    }
}
