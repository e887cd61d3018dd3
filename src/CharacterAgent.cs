/*
 * Walks an animated character along a NavMesh path. Each frame Update turns the agent's desired
 * velocity into a capped speed and a signed turn angle for CharacterLocomotion, and the animator's
 * root motion then sets the agent's velocity and the character's rotation. Call SetDestination
 * first: maxSpeed starts at zero, so speed clamps to zero until then.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(NavMeshAgent))]
public class CharacterAgent : MonoBehaviour {
    const float maxWalkSpeed = 2.0f;
    const float maxRunSpeed = 5.0f;

    CharacterLocomotion locomotion;
    NavMeshAgent agent;
    Animator animator;
    float maxSpeed;
    Vector3 midPoint;

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();

        locomotion = new CharacterLocomotion(animator);

        // The agent halts at off-mesh links until CompleteOffMeshLink runs, as in JumpFinished.
        agent.autoTraverseOffMeshLink = false;
    }

    void OnAnimatorMove()
    {
        // Time.deltaTime is zero while paused, and the check avoids dividing by it.
        if (Time.deltaTime > 0)
            agent.velocity = animator.deltaPosition / Time.deltaTime;
        transform.rotation = animator.rootRotation;
    }

    void Update()
    {      
        CalculateAgentMovement();
    }

    public void SetDestination(Vector3 dst, bool run = false)
    {
        maxSpeed = run ? maxRunSpeed : maxWalkSpeed;
        agent.SetDestination(dst);
    }
    
    void CalculateAgentMovement()
    {
        if (!agent)
            return;

        float speed = 0f;
        float angle = 0f;
        bool jump = false;
        float slope = 0.0f;

        if (IsStopping())
        {
            speed = 0;
            angle = 0;
        }
        else
        {
            speed = Mathf.Clamp(agent.desiredVelocity.magnitude, 0f, maxSpeed);

            slope = 0;
            angle = AngleSigned(transform.forward, agent.desiredVelocity, transform.up);
        }
        
        locomotion.Motion(speed, angle, jump, new CharacterAgentEx.ClimbData());
    }

    void JumpFinished()
    {
        agent.CompleteOffMeshLink();
        agent.Resume();
    }

    public bool IsStopping()
    {
        return !agent.pathPending && agent.remainingDistance <= agent.stoppingDistance;
    }

    /// <summary>
    /// Returns degrees from v1 to v2 about n: forward (0,0,1) to right (1,0,0) about up gives cross
    /// (0,1,0), so atan2(1, 0) = +90.
    /// </summary>
    static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        float sign = Vector3.Dot(n, Vector3.Cross(v1, v2));
        float angle = Vector3.Dot(v1, v2);

        return Mathf.Atan2(sign, angle) * Mathf.Rad2Deg;
    }
}
