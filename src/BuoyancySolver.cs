using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class BuoyancySolver : MonoBehaviour
{
	public const float DAMPING_COEF = 0.1f;

	public Fluid fluid;

	public BuoyancySamplePoint[] buoyancySamplePoints;
	private Rigidbody rigidbody;
	
	public float objectDensity = 400f;
	
	[SerializeField]
	[HideInInspector]
	private Vector3 centerOfMass = Vector3.zero;
	public Vector3 CenterOfMass
	{
		get { return centerOfMass;}
		set { centerOfMass = value;}
	}

	void Start ()
	{
		// If no liquid assigned to the script, set it to disable in  the start in order not to execute.
		if (fluid == null) 
		{
			Debug.Log( "Buoyancy Solver: No fluid reference available. Disabling. <" + gameObject.name + ">");
			// Disabled without a fluid, so FixedUpdate never runs with a null reference.
			enabled = false;
			return;
		}
		
		// Get the component of a rigidbody 
		rigidbody = GetComponent<Rigidbody>();

		// Prevent the occurence of a rigidbody without collider. If no collider attached, auto-give a mesh collider (convex)
		Collider collider = GetComponent<Collider>();
		if (collider == null)
		{	
			Debug.Log( "Buoyancy Solver: Buoyancy simulation requires rigidbody with collider attached. Auto attaching collider. <" + gameObject.name + ">");
			
			// Unity rejects non-convex mesh colliders on non-kinematic rigidbodies, so the added
			// one is convex.
			MeshCollider meshCollider = gameObject.AddComponent<MeshCollider>();
			meshCollider.convex = true;
			collider = meshCollider;
		}

		// Setting the x, y, z coordinate as center of mass.
		rigidbody.centerOfMass = CenterOfMass;
	}

    // For each physics operation, like moving position or rotate the object, assign it in the physics frame

    /* 
     *     Fb = ρ * V * g 	(Archimedes' Principle)
     * 
	 *     每個 fixedUpdate() 函數都會被執行, 若物件的 density < fluid 的 density 則物件會往上浮  
	 */
	void FixedUpdate ()
	{
		// Mass 40 at density 400 gives a volume of 0.1; in fluid of density 1000 the full lift is
		// 1000 × 0.1 × 9.81 = 981 upward.
		float volume = rigidbody.mass/objectDensity;
		Vector3 buoyancyForce = fluid.density*volume*-Physics.gravity;
		// Split evenly, so all points fully submerged add up to the full lift; with no points the
		// loop applies nothing.
		buoyancyForce /= buoyancySamplePoints.Length;
		
		float dampingFactor = DAMPING_COEF*rigidbody.mass;

        // 每個buoyancySamplePoints 都會在 -Y 軸方向有一 force 往上推 但都是用相同方法在計算著
		for (int s = 0; s < buoyancySamplePoints.Length; s++)
		{
			BuoyancySamplePoint currSamplePoint = buoyancySamplePoints [s];

			// Transform the sample point into world space.
			Vector3 transformedPointLocation = transform.TransformPoint(currSamplePoint.position);
			
			// Determine the fluid height.
			float fluidHeight = fluid.FluidLevelAtPosition(transformedPointLocation.x, transformedPointLocation.z);
			
			// Determine the amount of submergence.
			float submergedDistance = fluidHeight - transformedPointLocation.y + currSamplePoint.halfDepth;
			// This means this point is not in water
			if (submergedDistance <= 0) continue; // in next frame process again - physics calculations need this
			
			// This math is based on a linear interpolation between fluids surface's current height
			// And the sample point's half height.
			// It's technically not 100% correct but good enough for buoyancy simulation given we don't have fluid flow.
			float submergedVolumePercent = submergedDistance / (2f*currSamplePoint.halfDepth);
			if (submergedVolumePercent > 1f)
			{ 
				submergedVolumePercent = 1f;
			}
			else if (submergedVolumePercent < 0f)
			{
				submergedVolumePercent = 0f;
			}

            // Let's add some damping - let's have the waves fade out in the water and eventually have them still.
            // We don't want the object to forever float up and down!
            Vector3 submergedForce = buoyancyForce * submergedVolumePercent; // object is submerged - buoyancy needs to be taken into account this frame

            Vector3 pointVel = rigidbody.GetPointVelocity(transformedPointLocation);  
            // Opposes the point's own velocity, scaled by mass, so motion at each point fades out.
            Vector3 pointDamping = -pointVel*dampingFactor;
            submergedForce += pointDamping;
			
			// Apply the resulting force at the sample point.
			rigidbody.AddForceAtPosition( submergedForce, transformedPointLocation); 
		}
	}	
}
