/*
 * Starts the "physics" scene through a host and checks buoyancy, fluid presets, the wind shader's
 * animation, the flock, the follow camera and obstacle fading as whole scenes. It then calls
 * single steering and fading rules directly on one boid or pillar. Every test resets the scene
 * through Start, either directly or through Vehicle. Time moves forward in one of three ways:
 * Host.Exec("wait N") for whole seconds, Engine.Step for frames, or FixedStep for a physics tick.
 * Steering tests disable the boids' own updates, so forces computed by direct calls are not
 * disturbed by the flock moving.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using Lanvano.SteeringBehaviours;
using UnityEngine;
using Xunit;

public class PhysicsTests
{
    /// <summary>
    /// Objects are addressed by their path below the "Physics" root; the generic overload then
    /// fetches one component from the found object.
    /// </summary>
    static GameObject Get(string path) { return Host.Find("Physics/" + path); }

    static T Get<T>(string path) where T : Component { return Get(path).GetComponent<T>(); }

    /// <summary>
    /// Deleting every PlayerPrefs key before starting means values saved during an earlier test
    /// cannot change how this scene starts.
    /// </summary>
    static void Start()
    {
        PlayerPrefs.DeleteAll();
        Host.Start("physics");
    }

    /// <summary>
    /// Time.fixedTime only moves when a physics tick runs, so single frames are stepped until it
    /// changes and stepping stops at the first frame containing a tick; the buoyancy theory
    /// measures the velocity change over exactly that step.
    /// </summary>
    static void FixedStep()
    {
        float t = Time.fixedTime;
        while (Time.fixedTime == t)
            Engine.Step(1);
    }

    /// <summary>
    /// The fader's tracked obstacles are only in the private nearObjects field, read here by
    /// reflection; the cast requires it to hold a List&lt;GameObject&gt;.
    /// </summary>
    static List<GameObject> Tracked(ObstacleFader fader)
    {
        return (List<GameObject>)typeof(ObstacleFader).GetField("nearObjects", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(fader);
    }

    #region Jobs

    [Fact]
    public void LightBodySinksInThenFloatsAtRestAndDenseBodySinks()
    {
        Start();
        Host.Exec("wait 1");
        // One second in, the raft has plunged below -0.5, deeper than its resting height, before
        // lift pushes it back up.
        Assert.True(Get("Raft").transform.position.y < -0.5f);

        Host.Exec("wait 30");

        // Density 400 in water: 40% of the unit cube under the surface at 0.
        Assert.InRange(Get("Raft").transform.position.y, 0.08f, 0.12f);
        // Near-zero velocity after 31 seconds shows the raft has settled rather than still
        // bobbing.
        Assert.True(Get<Rigidbody>("Raft").velocity.magnitude < 0.05f);
        Assert.Equal(-4.5f, Get("Stone").transform.position.y, 2);
        // The bottle rests at the bottom with its solver disabled, and the show command reports
        // that state.
        Assert.False(Get<BuoyancySolver>("Bottle").enabled);
        Assert.Contains("Bottle: position (-3, -4.5, 0), velocity (0, 0, 0), solver off", Host.Exec("show"));
    }

    [Fact]
    public void FluidPresetsDecideWhetherABodyFloats()
    {
        Start();
        Assert.Equal(Fluid.cleanWaterDensity, Get<Fluid>("Water").density);
        Assert.Equal(Fluid.magmaDensity, Get<Fluid>("Magma").density);
        // Magma reports a level of 0 at this point, the surface height the rock's expected
        // position below assumes.
        Assert.Equal(0f, Get<Fluid>("Magma").FluidLevelAtPosition(-40f, 75f));

        Host.Exec("wait 30");

        // The same rock (density 2500) sinks in water and floats in magma, 2500/2700 of it under the surface.
        Assert.Equal(-4.5f, Get("Stone").transform.position.y, 2);
        // Worked: 2500/2700 ≈ 0.926 of the unit cube is under, so its centre sits at 0.5 − 0.926 ≈
        // −0.426, within 0.03.
        Assert.InRange(Get("Rock").transform.position.y, 0.5f - 2500f / 2700f - 0.03f, 0.5f - 2500f / 2700f + 0.03f);
    }

    [Fact]
    public void WindSpeedChangesEveryTwoSecondsSmoothly()
    {
        Start();
        // The wind drives the _WindSpeed vector of the leaves material, so sampling that vector
        // each frame reads the animation directly.
        Material leaves = Get<ExperimentalWind>("Wind").windShader;
        var speeds = new List<Vector4> { leaves.GetVector("_WindSpeed") };
        for (int frame = 1; frame <= 600; frame++)
        {
            Engine.Step(1);
            Vector4 speed = leaves.GetVector("_WindSpeed");
            // Each frame may change the vector by under 0.03, which is what "smoothly" means here;
            // x always matches z and y matches w.
            Assert.True((speed - speeds[frame - 1]).magnitude < 0.03f);
            Assert.Equal(speed.x, speed.z);
            Assert.Equal(speed.y, speed.w);
            speeds.Add(speed);
        }

        // 60 frames a second: a new speed is reached every 120 frames, halfway there 60 frames before.
        var reached = new List<Vector4>();
        // Samples frames 240, 360, 480 and 600; at each, the value 60 frames earlier must be the
        // average of the two reached values, as a change symmetric in time gives.
        for (int frame = 240; frame <= 600; frame += 120)
        {
            Assert.InRange(speeds[frame].x, 0.2f, 1f);
            Assert.InRange(speeds[frame].y, 0.2f, 0.5f);
            Assert.True(((speeds[frame - 120] + speeds[frame]) / 2f - speeds[frame - 60]).magnitude < 0.02f);
            reached.Add(speeds[frame]);
        }
        // All four reached speeds are distinct, so each two-second cycle picks a new target.
        Assert.Equal(reached.Count, reached.Distinct().Count());
        Assert.Contains("Wind: Leaves _WindSpeed (", Host.Exec("show"));
    }

    [Fact]
    public void BoidsWanderTogetherInsideTheirVolumeOnTheGround()
    {
        Start();
        WanderingBoid[] boids = Object.FindObjectsOfType<WanderingBoid>();
        Bounds volume = Get<Renderer>("Flock/Bounds").bounds;
        Vector3[] last = boids.Select(b => b.transform.position).ToArray();
        var travelled = new float[boids.Length];
        // Sixty half-second waits cover 30 seconds, with every boid checked after each wait.
        for (int i = 0; i < 60; i++)
        {
            Host.Exec("wait 0.5");
            for (int b = 0; b < boids.Length; b++)
            {
                Vector3 position = boids[b].transform.position;
                Assert.True(volume.Contains(position));
                Assert.Equal(0f, position.y);
                Assert.True(boids[b].Velocity.magnitude <= boids[b].maxSpeed + 1e-4f);
                // Each pair is compared once, since a boid is only checked against those before
                // it; no two may come within 0.25.
                Assert.All(boids.Take(b), other => Assert.True((other.transform.position - position).magnitude > 0.25f));
                travelled[b] += (position - last[b]).magnitude;
                last[b] = position;
            }
        }
        // Summing per-step displacement gives path length, so each boid must have wandered more
        // than 2 units rather than standing still.
        Assert.All(travelled, distance => Assert.True(distance > 2f));
    }

    [Fact]
    public void CameraFollowsThePlayerKeepingItsOffsetAndLooksAtIt()
    {
        Start();
        Host.Exec("wait 10");

        Transform player = Get("Player").transform, camera = Get("Main Camera").transform;
        SmoothFollowTarget follow = camera.GetComponent<SmoothFollowTarget>();
        Assert.True(player.position.z > 8f);
        // The position offset is rotated by the player's rotation, so it is kept in the player's
        // own frame, within 1 unit.
        Assert.True((camera.position - (player.position + player.rotation * follow.positionOffset)).magnitude < 1f);
        // The look-at offset, unlike the position offset, is added in world space without
        // rotation.
        Vector3 toLookAt = (player.position + follow.lookAtOffset - camera.position).normalized;
        Assert.True(Vector3.Angle(camera.forward, toLookAt) < 2f);
    }

    [Fact]
    public void PillarsFadeWhileThePlayerPassesAndAreDroppedAfterwards()
    {
        Start();
        ObstacleFader fader = Get<ObstacleFader>("Player");

        Host.Exec("wait 4");
        // At 4 seconds only Pillar1 is tracked and it has faded below 0.8 alpha.
        Assert.Equal(new[] { Get("Pillar1") }, Tracked(fader));
        Assert.True(Get<Renderer>("Pillar1").material.color.a < 0.8f);
        Assert.Contains("Player: position (30, 0, 0.025), fading Pillar1", Host.Exec("show"));

        Host.Exec("wait 5");
        // By 9 seconds Pillar1 is dropped from the list and back to fully opaque, while Pillar2 is
        // now tracked.
        Assert.Equal(new[] { Get("Pillar2") }, Tracked(fader));
        Assert.Equal(1f, Get<Renderer>("Pillar1").material.color.a);

        Host.Exec("wait 6");
        // At 15 seconds nothing is tracked and Pillar2 is opaque again.
        Assert.Empty(Tracked(fader));
        Assert.Equal(1f, Get<Renderer>("Pillar2").material.color.a);
    }

    #endregion

    #region Buoyancy and fading rules

    /// <summary>
    /// The expected velocity change is derived from the raft's density of 400: fully submerged lift
    /// per unit mass is 1000/400 × 9.81 ≈ 24.5. Damping of 0.1 × mass on each of 8 points gives
    /// −0.8 × speed as acceleration; at speed −2 that is +1.6.
    /// </summary>
    [Theory]
    [InlineData(1f, 0f, 0f)]       // above the surface: no lift, no damping
    [InlineData(0f, 0f, 0.5f)]     // half under: the lower half of the sample points lift fully
    [InlineData(-0.125f, 0f, 0.625f)] // lower points fully, upper points a quarter of their column
    [InlineData(-3f, 0f, 1f)]      // deep: the full lift, water density × volume × g
    [InlineData(-3f, -2f, 1f)]     // deep and sinking: damping 0.1 × mass per point against the motion
    public void LiftGrowsWithSubmersionAndDampingOpposesMotion(float y, float speed, float submerged)
    {
        Start();
        Rigidbody raft = Get<Rigidbody>("Raft");
        // Gravity is switched off so the solver's lift and damping are the only forces changing
        // the velocity.
        raft.useGravity = false;
        raft.transform.position = new Vector3(0f, y, 0f);
        raft.velocity = new Vector3(0f, speed, 0f);

        FixedStep();

        float lift = 1000f / 400f * 9.81f * submerged;
        // Only the rows below −1 are given damping; the other rows start at speed 0, where damping
        // would be zero anyway.
        float damping = y < -1f ? -0.1f * 8f * speed : 0f;
        Assert.Equal((lift + damping) * Time.fixedDeltaTime, raft.velocity.y - speed, 3);
    }

    [Fact]
    public void ObstacleFadesTowardItsDistanceAlphaAndReportsDoneOnceOpaqueAndFar()
    {
        Start();
        // The player is deactivated so its fader cannot also update the pillar between the direct
        // calls.
        Get("Player").SetActive(false);
        FadingObstacle pillar = Get<FadingObstacle>("Pillar2");
        Renderer renderer = Get<Renderer>("Pillar2");
        Vector3 touching = new Vector3(29f, 0f, 6f), far = new Vector3(35f, 0f, 6f);

        Assert.True(pillar.UpdateFadingObstacle(touching));
        // One touching call drops alpha from 1 by 2 × deltaTime, a fade rate of 2 per second.
        Assert.Equal(1f - 2f * Time.deltaTime, renderer.material.color.a, 4);
        for (int i = 0; i < 100; i++)
            Assert.True(pillar.UpdateFadingObstacle(touching));
        // After 100 further calls the alpha has stopped at fadedAlpha, and every call still
        // returns true while the player is close.
        Assert.Equal(pillar.fadedAlpha, renderer.material.color.a, 4);

        int steps = 0;
        while (pillar.UpdateFadingObstacle(far))
            steps++;
        Assert.Equal(1f, renderer.material.color.a);
        // Worked: returning from fadedAlpha to 1 takes 0.7 of alpha at 2 per second; with
        // deltaTime 1/60 that is about 21 steps, ±1.
        Assert.InRange(steps, 0.7f / (2f * Time.deltaTime) - 1, 0.7f / (2f * Time.deltaTime) + 1);
    }

    #endregion

    #region Steering rules

    /// <summary>
    /// Disables every boid so only direct calls act, then puts Boid1 at the origin facing +z. It
    /// sets maxSpeed 2, maxForce 0.5 and stoppingDistance 4, which the expected forces below are
    /// computed from.
    /// </summary>
    static WanderingBoid Vehicle(Vector3 velocity)
    {
        Start();
        foreach (WanderingBoid boid in Object.FindObjectsOfType<WanderingBoid>())
            boid.enabled = false;
        WanderingBoid vehicle = Get<WanderingBoid>("Flock/Boid1");
        vehicle.transform.position = Vector3.zero;
        vehicle.transform.rotation = Quaternion.identity;
        vehicle.velocity = velocity;
        vehicle.maxSpeed = 2f;
        vehicle.maxForce = 0.5f;
        vehicle.stoppingDistance = 4f;
        return vehicle;
    }

    /// <summary>
    /// Forward sets the neighbour's heading, which alignment averages; velocity sets what pursuit
    /// and evasion predict from.
    /// </summary>
    static AbstractVehicle Other(int index, Vector3 position, Vector3 forward, Vector3 velocity)
    {
        WanderingBoid other = Get<WanderingBoid>("Flock/Boid" + index);
        other.transform.position = position;
        other.transform.rotation = Quaternion.LookRotation(forward);
        other.velocity = velocity;
        return other;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Vectors are compared within 1e-3, and the failure message prints both to four decimals.
        Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected.ToString("F4") + " got " + actual.ToString("F4"));
    }

    [Theory]
    [InlineData("seek", 2f, 0f, 0f)]
    [InlineData("flee", -2f, 0f, 0f)]
    [InlineData("arrival near", 0.5f, 0f, 0f)]  // speed falls inside the stopping distance: 2 × 1/4
    [InlineData("arrival far", 2f, 0f, 0f)]
    [InlineData("arrival on", 0f, 0f, 0f)]      // on the target: stop
    [InlineData("direction", 0f, 0f, -2f)]
    public void PointForcesAimAtFullOrArrivalSpeed(string behaviour, float x, float y, float z)
    {
        WanderingBoid vehicle = Vehicle(new Vector3(0f, 0f, 1f));
        // Arrival near puts the target 1 unit away, inside the stopping distance of 4, so the
        // desired speed is 2 × 1/4; arrival on puts it at the vehicle itself.
        Vector3 target = new Vector3(behaviour == "arrival near" ? 1f : behaviour == "arrival on" ? 0f : 10f, 0f, 0f);
        Vector3 force =
            behaviour == "seek" ? vehicle.SteerForSeek(target) :
            behaviour == "flee" ? vehicle.SteerForFlee(target) :
            behaviour == "direction" ? vehicle.SteerForDirection(-Vector3.forward) :
            vehicle.SteerForArrival(target);

        // Seek, flee and arrival steer from the current velocity; direction ignores it.
        Near(new Vector3(x, y, z) - (behaviour == "direction" ? Vector3.zero : vehicle.Velocity), force);
    }

    [Theory]
    [InlineData(true, 5f)]    // ahead: aims where the target will be, distance × maxForce seconds on
    [InlineData(false, 0f)]   // behind: aims at where it is
    public void PursuitAndEvasionPredictTargetsAhead(bool ahead, float lookAhead)
    {
        WanderingBoid vehicle = Vehicle(Vector3.zero);
        Vector3 position = new Vector3(0f, 0f, ahead ? 10f : -10f);
        AbstractVehicle target = Other(2, position, Vector3.forward, new Vector3(1f, 0f, 0f));

        // Worked for the target ahead: at distance 10 the look-ahead is 5 seconds, and velocity
        // (1, 0, 0) moves it to (5, 0, 10); from rest the force is that direction at maxSpeed 2.
        Vector3 predicted = position + new Vector3(lookAhead, 0f, 0f);
        Near(predicted.normalized * 2f, vehicle.SteerForPursuit(target));
        Near(-predicted.normalized * 2f, vehicle.SteerForEvasion(target));
    }

    [Theory]
    [InlineData(0f, true)]    // probe inside: no force
    [InlineData(4.5f, false)] // probe 2 units ahead at full speed leaves the box: back to the centre
    public void ContainmentSeeksTheCentreOnlyWhenTheProbeLeavesTheVolume(float x, bool inside)
    {
        // Moving at (2, 0, 0), the probe reaches 2 units ahead; from x 4.5 it lands at 6.5,
        // outside the box's half-width of 5, and the force is (−2, 0, 0) − (2, 0, 0).
        WanderingBoid vehicle = Vehicle(new Vector3(2f, 0f, 0f));
        vehicle.transform.position = new Vector3(x, 0f, 0f);
        var volume = new Bounds(Vector3.zero, new Vector3(10f, 2f, 10f));

        Vector3 force = vehicle.SteerForBoundedContainment(volume);

        Near(inside ? Vector3.zero : new Vector3(-2f, 0f, 0f) - vehicle.Velocity, force);
    }

    [Theory]
    [InlineData("separation")]
    [InlineData("cohesion")]
    [InlineData("alignment")]
    public void GroupForcesCountNearMembersAndThoseInViewButNotSelfOrThoseBehind(string behaviour)
    {
        WanderingBoid vehicle = Vehicle(Vector3.zero);
        AbstractVehicle[] group =
        {
            vehicle,
            Other(2, new Vector3(0.5f, 0f, -0.5f), Vector3.right, Vector3.zero),  // within minDistance, behind: counts
            Other(3, new Vector3(-2f, 0f, 2f), Vector3.right, Vector3.zero),     // in view: counts
            Other(4, new Vector3(0f, 0f, -3f), Vector3.back, Vector3.zero),      // behind beyond minDistance: ignored
            Other(5, new Vector3(0f, 0f, 9f), Vector3.back, Vector3.zero),       // beyond maxDistance: ignored
        };
        // Only Boid2 (0.71 away, behind but within 1) and Boid3 (2.83 away, ahead) count; the
        // vehicle itself, Boid4 (3 behind) and Boid5 (9 away) do not.
        Vector3 a = group[1].transform.position, b = group[2].transform.position;

        Vector3 force =
            behaviour == "separation" ? vehicle.SteerForSeparation(1f, 5f, 0f, group) :
            behaviour == "cohesion" ? vehicle.SteerForCohension(1f, 5f, 0f, group) :
            vehicle.SteerForAlignment(1f, 5f, 0f, group);

        // With the vehicle at the origin, separation points away from the sum of positions and
        // cohesion towards their mean. Alignment is the counted neighbours' heading (right) minus
        // the vehicle's own (forward).
        Vector3 expected =
            behaviour == "separation" ? (-a - b).normalized :
            behaviour == "cohesion" ? ((a + b) / 2f).normalized :
            (Vector3.right - Vector3.forward).normalized;
        Near(expected, force);
        // An empty group and a null group both give no force.
        Near(Vector3.zero, vehicle.SteerForSeparation(1f, 5f, 0f, new AbstractVehicle[0]));
        Near(Vector3.zero, vehicle.SteerForAlignment(1f, 5f, 0f, null));
    }

    [Fact]
    public void WanderAndPathFollowingSeekAtFullSpeed()
    {
        WanderingBoid vehicle = Vehicle(Vector3.zero);
        // From rest, wander always returns a force of maxSpeed length across repeated calls.
        for (int i = 0; i < 10; i++)
            Assert.Equal(2f, vehicle.SteerForWander().magnitude, 3);

        var path = new PathNavigator();
        path.SetPath(new[] { new Vector3(0f, 0f, 1f), new Vector3(0f, 0f, 5f), new Vector3(5f, 0f, 5f) }.Select(p =>
        {
            var waypoint = new GameObject("Waypoint").transform;
            waypoint.position = p;
            return waypoint;
        }).ToArray());

        // The waypoint after the closest one, the direction clamped to -1, 0 or 1.
        Near(new Vector3(0f, 0f, 2f), vehicle.SteerToFollowPath(0, path));
        vehicle.transform.position = new Vector3(0f, 0f, 4.5f);
        // From z 4.5 the closest waypoint is (0, 0, 5), and direction 5 is clamped to 1, so the
        // seek aims at (5, 0, 5), an offset of (5, 0, 0.5).
        Near(new Vector3(5f, 0f, 0.5f).normalized * 2f, vehicle.SteerToFollowPath(5, path));
        // Direction −3 is clamped to −1, aiming back at (0, 0, 1), straight behind.
        Near(new Vector3(0f, 0f, -2f), vehicle.SteerToFollowPath(-3, path));
    }

    [Fact]
    public void ContainmentWinsAndMovementIsCappedByForceAndSpeed()
    {
        Start();
        WanderingBoid boid = Get<WanderingBoid>("Flock/Boid1");
        boid.transform.position = new Vector3(12f, 0f, -20f);
        boid.velocity = Vector3.zero;

        Engine.Step(1);

        // Outside the volume: containment towards its centre, boosted tenfold and capped at maxForce.
        Near(new Vector3(-boid.maxForce * Time.deltaTime, 0f, 0f), boid.Velocity);
        Assert.True(Vector3.Angle(boid.transform.forward, Vector3.left) < 0.1f);

        // Seeking at full speed, the force fades as the velocity nears maxSpeed, which caps it.
        Host.Exec("wait 1");
        // After a second of seeking, speed has risen to within 0.01 of maxSpeed and never exceeds
        // it.
        Assert.InRange(boid.Velocity.magnitude, boid.maxSpeed - 0.01f, boid.maxSpeed + 1e-4f);
        Assert.True(Vector3.Angle(boid.Velocity, Vector3.left) < 0.1f);
    }

    [Theory]
    [InlineData(0f, -3f)]  // separation runs first: pushed away from the close neighbour, weight 3
    [InlineData(1f, 2f)]   // separation always skipped: cohesion pulls towards the neighbour, weight 2
    public void PriorityIsTheChanceOfSkippingABehaviour(float separationPriority, float acceleration)
    {
        Start();
        // Sorting by name fixes which boid is the vehicle regardless of the order
        // FindObjectsOfType returns.
        WanderingBoid[] boids = Object.FindObjectsOfType<WanderingBoid>().OrderBy(b => b.name).ToArray();
        foreach (WanderingBoid boid in boids.Skip(1))
            boid.enabled = false;
        WanderingBoid vehicle = boids[0];
        vehicle.transform.position = new Vector3(0f, 0f, -20f);
        vehicle.transform.rotation = Quaternion.identity;
        vehicle.velocity = Vector3.zero;
        boids[1].transform.position = new Vector3(0f, 0f, -19.4f);
        // The remaining boids sit at x 4, outside cohesion's 1-unit maxDistance, so only boids[1],
        // 0.6 ahead, counts.
        for (int i = 2; i < boids.Length; i++)
            boids[i].transform.position = new Vector3(4f, 0f, -24f + i);
        // Alignment is always skipped. In the first row cohesion also has priority 0, yet the
        // velocity shows only separation's −3, so cohesion adds nothing there.
        vehicle.separationProps.basic.priority = separationPriority;
        vehicle.cohensionProps.basic.priority = 0f;
        vehicle.alignmentProps.basic.priority = 1f;
        vehicle.cohensionProps.minDistance = 0.5f;
        vehicle.cohensionProps.maxDistance = 1f;

        Engine.Step(1);

        // One frame from rest leaves velocity equal to the chosen behaviour's weight × deltaTime
        // along z.
        Near(new Vector3(0f, 0f, acceleration * Time.deltaTime), vehicle.Velocity);
    }

    #endregion
}
