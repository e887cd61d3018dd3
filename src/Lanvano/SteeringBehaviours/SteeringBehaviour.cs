/*
 * Provides steering forces built on the vehicle's position, forward vector, velocity and speed
 * limits from AbstractVehicle. Most behaviours return a desired velocity minus the current
 * velocity. Pursuit, evasion, wander, containment and path following reduce their goal to a point
 * passed to seek or flee. The three flocking behaviours share IsInLocalNeighbourhood to pick
 * neighbours from a caller-supplied group and return unit vectors or zero. Wander is the only one
 * that keeps state between calls, in its random-walk displacement.
 */
using UnityEngine;

namespace Lanvano.SteeringBehaviours
{
    public abstract class SteeringBehaviour : AbstractVehicle
    {
        // Wandering behaviour
        public float wanderRadius            = 5;
        public float wanderDispersion        = 2;
        public float wanderAngleDelta        = 1;
        
        private Vector3 wanderDisplacement = Vector3.zero;

        public Vector3 SteerForSeek(Vector3 target)
        {
            // Example: from the origin toward (10,0,0) with maxSpeed 4 and velocity (0,0,2), the
            // desired velocity is (4,0,0) and the returned force is (4,0,-2).
            var desiredVelocity = (target - transform.position).normalized * maxSpeed;
            return desiredVelocity - Velocity;
        }

        public Vector3 SteerForFlee(Vector3 target)
        {
            var desiredVelocity = (transform.position - target).normalized * maxSpeed;
            return desiredVelocity - Velocity;
        }

        public Vector3 SteerForPursuit(AbstractVehicle target)
        {
            float approximationTime = 0;

            var toTarget = target.transform.position - transform.position;

            // Prediction is used only when the target lies in the front half-space. Otherwise the
            // approximation time stays 0 and this is a plain seek at the target's current
            // position.
            if (Vector3.Dot(toTarget, transform.forward) > 0)
            {
                approximationTime = Distance(this, target);
                approximationTime *= maxForce;
            }

            // redirect target
            var targetRedirect = target.transform.position + (target.Velocity * approximationTime);

            return SteerForSeek(targetRedirect);
        }

        public Vector3 SteerForEvasion(AbstractVehicle target)
        {
            float approximationTime = 0;

            var toTarget = target.transform.position - transform.position;

            // This uses the same lead as pursuit, but the predicted point is fled from.
            if (Vector3.Dot(toTarget, transform.forward) > 0)
            {
                approximationTime = Distance(this, target);
                approximationTime *= maxForce;
            }

            // redirect target
            var targetRedirect = target.transform.position + (target.Velocity * approximationTime);

            return SteerForFlee(targetRedirect);
        }
        
        public Vector3 SteerForArrival(Vector3 target)
        {
            var toTarget = target - transform.position;

            float distance = toTarget.magnitude;
            // Speed scales linearly inside stoppingDistance and is capped at maxSpeed beyond it.
            // With stoppingDistance 5, distance 2.5 and maxSpeed 4, the desired speed is 2.
            float speed    = maxSpeed * (distance / stoppingDistance);
            speed = Mathf.Min(speed, maxSpeed);

            // When the agent sits exactly on the target, the desired velocity is zero.
            Vector3 desiredVelocity = distance > 0 ? (speed / distance) * toTarget : Vector3.zero;
            return desiredVelocity - Velocity;
        }

        public Vector3 SteerForBoundedContainment(Bounds boundingVolume)
        {
            var speedRatio = Velocity.magnitude / maxSpeed;
            // Looks ahead along the heading by up to two units, in proportion to current speed. A
            // projected point outside the bounds produces a seek back to the center; otherwise the
            // force is zero.
            var approximatedPosition = transform.position + (velocity.normalized * speedRatio * 2);
            var force = Vector3.zero;

            if (!boundingVolume.Contains(approximatedPosition))
            {
                force = SteerForSeek(boundingVolume.center);
            }

            return force;
        }

        public Vector3 SteerForSeparation(float minDistance, float maxDistance, float cosViewAngle, AbstractVehicle[] group)
        {
            if (group == null || group.Length == 0) return Vector3.zero;

            var separationForce = Vector3.zero;
            var neighbourCount  = 0;

            for (int i = 0; i < group.Length; i++)
            {
                var member = group[i];
                
                // Skips the vehicle itself when it is listed in its own group.
                if (this.Equals(member)) continue;
                
                if (IsInLocalNeighbourhood(member.transform.position, minDistance, maxDistance, cosViewAngle))
                {
                    separationForce += this.transform.position - member.transform.position;
                    ++neighbourCount;
                }
            }

            if (neighbourCount > 0)
            {
                // Averaging and then normalizing yields a unit vector, so closer neighbours do not
                // push harder than farther ones.
                separationForce = (separationForce / neighbourCount).normalized;
            }

            return separationForce;
        }

        public Vector3 SteerForCohension(float minDistance, float maxDistance, float cosViewAngle, AbstractVehicle[] group)
        {
            if (group == null || group.Length == 0) return Vector3.zero;

            var cohensionForce = Vector3.zero;
            var centroidPosn   = Vector3.zero;
            var neighbourCount = 0;

            for (int i = 0; i < group.Length; i++)
            {
                var member = group[i];

                if (this.Equals(member)) continue;

                if (IsInLocalNeighbourhood(member.transform.position, minDistance, maxDistance, cosViewAngle))
                {
                    centroidPosn += member.transform.position;
                    ++neighbourCount;
                }
            }

            if (neighbourCount > 0)
            {
                centroidPosn  = centroidPosn / neighbourCount;
                // This is a unit vector toward the neighbours' centroid, and it stays zero when no
                // neighbour qualifies.
                cohensionForce = (centroidPosn - transform.position).normalized;
            }

            return cohensionForce;
        }

        public Vector3 SteerForAlignment(float minDistance, float maxDistance, float cosViewAngle, AbstractVehicle[] group)
        {
            if (group == null || group.Length == 0) return Vector3.zero; 

            var alignmentForce = Vector3.zero;
            var neighbourCount = 0;

            for (int i = 0; i < group.Length; i++)
            {
                var member = group[i];
                
                if (this.Equals(member)) continue;
                
                if (IsInLocalNeighbourhood(member.transform.position, minDistance, maxDistance, cosViewAngle))
                {
                    alignmentForce += member.transform.forward;
                    ++neighbourCount;
                }
            }

            if (neighbourCount > 0)
            {
                alignmentForce /= neighbourCount;
                // Steers by the difference between the neighbours' average heading and the
                // vehicle's own heading. When they match, the difference is zero and normalizing
                // leaves it zero.
                alignmentForce = (alignmentForce - transform.forward).normalized;
            }
            
            return alignmentForce;
        }

        public Vector3 SteerForWander()
        {
            // Compute circle center by using forward vector and dispersion value
            var circleCenter = transform.position + (transform.forward * wanderDispersion);

            // The step per axis is at most wanderAngleDelta times the frame time.
            float angle = (wanderAngleDelta * Time.deltaTime);

            // Generate new displacement along every axis using random walk function;
            wanderDisplacement.x = ScalarRandomWalk(wanderDisplacement.x, angle, -1, 1);
            wanderDisplacement.y = ScalarRandomWalk(wanderDisplacement.y, angle, -1, 1);
            wanderDisplacement.z = ScalarRandomWalk(wanderDisplacement.z, angle, -1, 1);

            // Compute the offset displacement to apply on top of circle center
            var offsetDisplacement = (transform.right * wanderDisplacement.x) + (transform.up * wanderDisplacement.y) + (transform.forward * wanderDisplacement.z);

            // Compute final wander target position
            var wanderTarget = circleCenter + (offsetDisplacement.normalized * wanderRadius);

            return SteerForSeek(wanderTarget);
        }

        public Vector3 SteerToFollowPath(int direction, PathNavigator pathNavigator)
        {
            direction = Mathf.Clamp(direction, -1, 1);

            // Predict future position with an added randomness factor.
            var futurePosition = transform.position + (Random.value * velocity);

            var target = pathNavigator.GetNextWaypoint(direction, futurePosition).position;
            
            return SteerForSeek(target);
        }
        
        public Vector3 SteerForDirection(Vector3 direction)
        {
            // Unlike seek, this ignores current velocity and returns the turn from forward toward
            // the given direction, scaled to maxSpeed.
            return (direction - transform.forward).normalized * maxSpeed;
        }
        
        private float ScalarRandomWalk(float current, float speed, float min, float max)
        {
            // Maps the random value to the range -1 to 1 before scaling, so each step moves at
            // most speed either way, and then clamps the result to the range.
            current += ((Random.Range(0f, 1f) * 2 - 1) * speed);
            current = Mathf.Clamp(current, min, max);
            return current;
        }
        
        private bool IsInLocalNeighbourhood(Vector3 target, float minDistance, float maxDistance, float cosViewAngle)
        {
            var toTarget = target - transform.position;
            
            var distanceSqr = toTarget.sqrMagnitude;

            // Anything closer than minDistance counts whatever its direction. Comparing squared
            // distances avoids a square root.
            if (distanceSqr < minDistance * minDistance)
            {
                return true;
            }

            if (distanceSqr > maxDistance * maxDistance)
            {
                return false;
            }

            float cosAngle = Vector3.Dot(transform.forward, toTarget.normalized);
            
            // Between the two distances, the target must fall inside the view cone: cosViewAngle
            // 0.5 accepts directions within 60 degrees of forward.
            return cosAngle > cosViewAngle;
        }
    }
}
