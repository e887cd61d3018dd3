/*
 * Moves a boid on the horizontal plane by picking one steering force per frame from a fixed
 * priority chain. Update computes the force, drops its vertical part and hands it to the base
 * vehicle to apply.
 */
using Lanvano.SteeringBehaviours;
using UnityEngine;

public class WanderingBoid : BaseVehicle
{
    public Renderer boundingVolume;
    public ExtendedSteeringProperties separationProps;
    public ExtendedSteeringProperties cohensionProps;
    public ExtendedSteeringProperties alignmentProps;
    public AbstractVehicle[] boids;

    protected void Update() { UpdateTransform(); }

    private void UpdateTransform()
    {
        steering = AccumulateForce();
        // Zeroing y keeps the boid on the horizontal plane even when wander or flocking forces
        // point up or down.
        steering.y = 0;
        base.ApplySteeringForce();
    }

    private Vector3 AccumulateForce()
    {
        var steeringForce = Vector3.zero;

        if (boundingVolume != null)
        {
            steeringForce = SteerForBoundedContainment(boundingVolume.bounds);

            if (!BaseVehicle.IsZero(steeringForce))
            {
                // Staying inside the volume overrides everything else. The force is boosted
                // tenfold before clamping to maxForce, so a seek of 0.5 becomes 5.
                return Vector3.ClampMagnitude(steeringForce * 10, maxForce);
            }
        }

        // The priority acts as a chance to skip: with priority 0.3, separation is tried on roughly
        // 70% of frames, and with priority 1 it never runs.
        if (Random.value > separationProps.basic.priority)
        {
            steeringForce = SteerForSeparation(
                separationProps.minDistance,
                separationProps.maxDistance,
                separationProps.cosViewAngle,
                boids);
            steeringForce *= separationProps.basic.weight;
            
            if (!BaseVehicle.IsZero(steeringForce))
            {
                steeringForce = Vector3.ClampMagnitude(steeringForce, maxForce);
                // The first nonzero weighted force wins, so cohesion and alignment run only when
                // separation is skipped or yields zero.
                return steeringForce;
            }
        }

        if (Random.value > cohensionProps.basic.priority)
        {
            steeringForce = SteerForCohension(
                cohensionProps.minDistance,
                cohensionProps.maxDistance,
                cohensionProps.cosViewAngle,
                boids);
            steeringForce *= cohensionProps.basic.weight;
            
            if (!BaseVehicle.IsZero(steeringForce))
            {
                steeringForce = Vector3.ClampMagnitude(steeringForce, maxForce);
                return steeringForce;
            }
        }

        if (Random.value > alignmentProps.basic.priority)
        {
            steeringForce = SteerForAlignment(
                alignmentProps.minDistance,
                alignmentProps.maxDistance,
                alignmentProps.cosViewAngle,
                boids);
            steeringForce *= alignmentProps.basic.weight;
            
            if (!BaseVehicle.IsZero(steeringForce))
            {
                steeringForce = Vector3.ClampMagnitude(steeringForce, maxForce);
                return steeringForce;
            }
        }

        // Wander is the fallback when every earlier behaviour was skipped or returned zero.
        steeringForce = SteerForWander();
        steeringForce = Vector3.ClampMagnitude(steeringForce, maxForce);

        return steeringForce;
    }

}
