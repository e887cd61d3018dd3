using UnityEngine;

namespace Lanvano.SteeringBehaviours
{
    /// <summary>
    /// A vehicle moved by the steering force it is given: the force, capped at maxForce, changes
    /// the velocity, which is capped at maxSpeed, moves the transform and turns it to face the way
    /// it goes.
    /// </summary>
    public abstract class BaseVehicle : SteeringBehaviour
    {
        private const float zeroSqrMagnitude = 1e-8f;

        public Vector3 steering = Vector3.zero;

        public static bool IsZero(Vector3 vector)
        {
            return vector.sqrMagnitude < zeroSqrMagnitude;
        }

        protected void ApplySteeringForce()
        {
            var force = Vector3.ClampMagnitude(steering, maxForce);

            velocity = Vector3.ClampMagnitude(velocity + force * Time.deltaTime, maxSpeed);
            transform.position += velocity * Time.deltaTime;

            if (!IsZero(velocity))
            {
                transform.rotation = Quaternion.LookRotation(velocity);
            }
        }
    }
}
