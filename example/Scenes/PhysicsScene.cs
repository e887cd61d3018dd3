/*
 * Builds the physics scene, mostly under one root that is inactive while its objects are made,
 * then sets Host.ShowExtra to Show. Box is the shared maker: a named child with a two-vertex Cube
 * mesh, its own Standard material, and the given position and scale; Pool, Body and Pillar build
 * on it. Two fluids, one of clean-water density and one of magma density, get bodies with
 * BuoyancySolver; a wind component is tied to the bush's leaf material; five wandering boids each
 * hold an array of the whole flock; and a root-motion player walks past pillars with the camera
 * following. Show reads all of these back as text.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Lanvano.SteeringBehaviours;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
    /// <summary>
    /// Physics and movement helpers: a water pool and a magma pool with floating and sinking bodies, a wind material
    /// on a bush, a flock of boids in a bounding volume, a player walking past fading pillars, followed by the camera,
    /// and a crate the pointer drags over the ground.
    /// </summary>
    public static class PhysicsScene
    {
        [Scene("physics")]
        public static void Build()
        {
            var root = new GameObject("Physics");
            // Objects parented here before their components are added don't run Awake or OnEnable
            // until root.SetActive(true) near the end.
            root.SetActive(false);

            // Pools and floating bodies.
            Fluid water = Pool(root, "Water", new Vector3(0f, 0f, 0f), Fluid.cleanWaterDensity);
            // Each pool is a 10 by 0.1 by 10 box carrying a Fluid with the given density; the
            // magma pool sits 12 units along x from the water.
            Fluid magma = Pool(root, "Magma", new Vector3(12f, 0f, 0f), Fluid.magmaDensity);
            // A bed with a BoxCollider lies 5.5 units below each pool surface.
            Box(root, "Seabed", new Vector3(0f, -5.5f, 0f), new Vector3(12f, 1f, 12f)).AddComponent<BoxCollider>();
            Box(root, "MagmaBed", new Vector3(12f, -5.5f, 0f), new Vector3(12f, 1f, 12f)).AddComponent<BoxCollider>();
            // Raft and Stone share the water but differ in objectDensity, 400 against 2500; Bottle
            // gets a null fluid and Rock uses the magma.
            Body(root, "Raft", new Vector3(0f, 3f, 0f), water, 400f);
            Body(root, "Stone", new Vector3(3f, 3f, 0f), water, 2500f);
            Body(root, "Bottle", new Vector3(-3f, 3f, 0f), null, 400f);
            Body(root, "Rock", new Vector3(12f, 3f, 0f), magma, 2500f);

            // Wind on a bush's material.
            GameObject bush = Box(root, "Bush", new Vector3(-10f, 0.5f, 0f), Vector3.one);
            // The bush gets its own leaf material; the wind component is handed this same
            // instance, and Show reads _WindSpeed back from it.
            bush.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Nature/Tree Soft Occlusion Leaves")) { name = "Leaves" };
            bush.AddComponent<FoliageObject>();
            var wind = new GameObject("Wind").AddComponent<ExperimentalWind>();
            wind.transform.SetParent(root.transform);
            wind.windShader = bush.GetComponent<Renderer>().sharedMaterial;
            wind.windDir = new Vector2(1f, 0.5f);

            // A flock of boids inside a bounding volume on the ground plane.
            var flock = new GameObject("Flock");
            flock.transform.SetParent(root.transform);
            // Bounds is a 10 by 2 by 10 box centred at z -20; its Renderer's bounds are what each
            // boid gets and what Show tests positions against.
            GameObject bounds = Box(flock, "Bounds", new Vector3(0f, 0f, -20f), new Vector3(10f, 2f, 10f));
            var boids = new List<AbstractVehicle>();
            for (int i = 0; i < 5; i++)
            {
                var boid = new GameObject("Boid" + (i + 1)).AddComponent<WanderingBoid>();
                boid.transform.SetParent(flock.transform);
                // Boids line up along x from -2 to 2, odd ones one unit further on z: i = 3 gives
                // (1, 0, -19).
                boid.transform.position = new Vector3(-2f + i, 0f, -20f + (i % 2));
                // Headings step by 72 degrees, so the five boids face 0, 72, 144, 216 and 288
                // degrees.
                boid.transform.rotation = Quaternion.Euler(0f, i * 72f, 0f);
                boid.maxSpeed = 2f;
                boid.maxForce = 3f;
                boid.boundingVolume = bounds.GetComponent<Renderer>();
                // Separation acts between 0.5 and 1.5 with cosViewAngle -0.5, the cosine of 120
                // degrees; cohesion and alignment reach to 5 with 0, the cosine of 90 degrees, and
                // a higher priority but lower weight.
                Props(boid.separationProps, 0.5f, 1.5f, -0.5f, 0.2f, 3f);
                Props(boid.cohensionProps, 1f, 5f, 0f, 0.6f, 2f);
                Props(boid.alignmentProps, 1f, 5f, 0f, 0.6f, 2f);
                boids.Add(boid);
            }
            // Filled only after all five exist, so each boid gets the complete flock, itself
            // included, in its own ToArray copy.
            foreach (WanderingBoid boid in boids)
                boid.boids = boids.ToArray();

            // A player walking past pillars, one of them not tagged to fade, and a camera following the player.
            var player = new GameObject("Player");
            player.tag = "Player";
            player.transform.SetParent(root.transform);
            player.transform.position = new Vector3(30f, 0f, -6f);
            var animator = player.AddComponent<Animator>();
            animator.DefineState("Walk", 1f, null, 0, true);
            animator.SetFloat("Speed", 1.5f);
            // With applyRootMotion on, the Walk state played at Speed 1.5 moves the player.
            animator.applyRootMotion = true;
            // minObstacleDistance 2 matches the fadeDistance of 2 given to each fading pillar.
            player.AddComponent<ObstacleFader>().minObstacleDistance = 2f;
            player.AddComponent<PathFollower>();
            Pillar(root, "Pillar1", new Vector3(31f, 0f, 0f), true);
            Pillar(root, "Pillar2", new Vector3(28.5f, 0f, 6f), true);
            // Wall gets a collider but neither the FadeObstacle tag nor a FadingObstacle, so Show
            // lists no alpha for it.
            Pillar(root, "Wall", new Vector3(31f, 0f, 12f), false);

            // A crate the pointer drags over the ground.
            GameObject crate = Box(root, "Crate", new Vector3(27f, 0f, 2f), Vector3.one);
            crate.AddComponent<BoxCollider>();
            crate.AddComponent<DraggableObject>();
            // The EventSystem with its StandaloneInputModule, together with the camera's
            // PhysicsRaycaster, lets pointer events reach the crate's BoxCollider.
            new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule)).transform.SetParent(root.transform);

            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.SetParent(root.transform);
            camera.transform.position = new Vector3(30f, 2f, -11f);
            camera.AddComponent<Camera>();
            camera.AddComponent<PhysicsRaycaster>();
            var follow = camera.AddComponent<SmoothFollowTarget>();
            follow.target = player.transform;
            follow.positionOffset = new Vector3(0f, 2f, -5f);
            follow.lookAtOffset = new Vector3(0f, 1f, 0f);

            root.SetActive(true);
            // Set after activation; Show looks objects up with FindObjectsOfType on every call.
            Host.ShowExtra = Show;
        }

        static GameObject Box(GameObject root, string name, Vector3 position, Vector3 size)
        {
            var go = new GameObject(name);
            go.transform.SetParent(root.transform);
            go.transform.position = position;
            go.transform.localScale = size;
            // The mesh holds only two opposite corners and no triangles, so its bounds are a unit
            // cube that localScale stretches to the given size.
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Cube", vertices = new[] { new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, 0.5f, 0.5f) } };
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = name };
            return go;
        }

        static Fluid Pool(GameObject root, string name, Vector3 position, float density)
        {
            Fluid fluid = Box(root, name, position, new Vector3(10f, 0.1f, 10f)).AddComponent<Fluid>();
            fluid.density = density;
            return fluid;
        }

        static void Body(GameObject root, string name, Vector3 position, Fluid fluid, float density)
        {
            GameObject go = Box(root, name, position, Vector3.one);
            // Every body has mass 40 whatever its objectDensity.
            go.AddComponent<Rigidbody>().mass = 40f;
            go.AddComponent<BoxCollider>();
            var solver = go.AddComponent<BuoyancySolver>();
            solver.fluid = fluid;
            // In the sample points below, the three low bits of i pick the sign on each axis: i =
            // 5 gives (0.5, -0.5, 0.5) * 0.5 = (0.25, -0.25, 0.25).
            solver.objectDensity = density;
            // Eight points, the centres of the cube's eighths, each standing for a column a quarter of the cube high.
            solver.buoyancySamplePoints = Enumerable.Range(0, 8)
                .Select(i => new BuoyancySamplePoint { position = new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f) * 0.5f, halfDepth = 0.25f }).ToArray();
        }

        /// <summary>
        /// Copies the five values; priority and weight go to the nested basic properties.
        /// </summary>
        static void Props(ExtendedSteeringProperties props, float minDistance, float maxDistance, float cosViewAngle, float priority, float weight)
        {
            props.minDistance = minDistance;
            props.maxDistance = maxDistance;
            props.cosViewAngle = cosViewAngle;
            props.basic.priority = priority;
            props.basic.weight = weight;
        }

        /// <summary>
        /// Every pillar gets a collider; only fading ones are tagged FadeObstacle and given a
        /// FadingObstacle with fadeDistance 2 and fadedAlpha 0.3.
        /// </summary>
        static void Pillar(GameObject root, string name, Vector3 position, bool fades)
        {
            GameObject go = Box(root, name, position, new Vector3(1f, 3f, 1f));
            go.AddComponent<BoxCollider>();
            if (!fades)
                return;
            go.tag = "FadeObstacle";
            FadingObstacle obstacle = go.AddComponent<FadingObstacle>();
            obstacle.fadeDistance = 2f;
            obstacle.fadedAlpha = 0.3f;
        }

        /// <summary>
        /// Values under 0.0005 in size print as 0, so tiny drift never shows as -0; others keep up
        /// to three decimals in invariant culture, so -1.23456 becomes -1.235.
        /// </summary>
        static string F(float v) { return (Mathf.Abs(v) < 0.0005f ? 0f : v).ToString("0.###", CultureInfo.InvariantCulture); }

        static string F(Vector3 v) { return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")"; }

        /// <summary>
        /// Fluids, bodies, boids and fading obstacles are sorted by name so their lines keep a
        /// stable order; wind, fader, crate and follow lines come in FindObjectsOfType order.
        /// </summary>
        static string Show()
        {
            var sb = new StringBuilder();
            foreach (Fluid fluid in Object.FindObjectsOfType<Fluid>().OrderBy(f => f.name))
                sb.AppendLine(fluid.name + ": density " + F(fluid.density) + ", surface at (0, 0) " + F(fluid.FluidLevelAtPosition(0f, 0f)));
            foreach (BuoyancySolver solver in Object.FindObjectsOfType<BuoyancySolver>().OrderBy(s => s.name))
                sb.AppendLine(solver.name + ": position " + F(solver.transform.position) + ", velocity " + F(solver.GetComponent<Rigidbody>().velocity)
                    + (solver.enabled ? ", in " + solver.fluid.name : ", solver off"));
            foreach (ExperimentalWind wind in Object.FindObjectsOfType<ExperimentalWind>())
            {
                Vector4 speed = wind.windShader.GetVector("_WindSpeed");
                sb.AppendLine(wind.name + ": " + wind.windShader.name + " _WindSpeed (" + F(speed.x) + ", " + F(speed.y) + ", " + F(speed.z) + ", " + F(speed.w) + ")");
            }
            foreach (WanderingBoid boid in Object.FindObjectsOfType<WanderingBoid>().OrderBy(b => b.name))
                sb.AppendLine(boid.name + ": position " + F(boid.transform.position) + ", velocity " + F(boid.Velocity)
                    + (boid.boundingVolume.bounds.Contains(boid.transform.position) ? ", inside" : ", outside") + " the bounds");
            foreach (ObstacleFader fader in Object.FindObjectsOfType<ObstacleFader>())
            {
                // nearObjects is a non-public instance field read through reflection; a null or
                // empty list prints as nothing.
                var near = (List<GameObject>)typeof(ObstacleFader).GetField("nearObjects", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(fader);
                sb.AppendLine(fader.name + ": position " + F(fader.transform.position) + ", fading " + (near == null || near.Count == 0 ? "nothing" : string.Join(", ", near.Select(n => n.name))));
            }
            foreach (FadingObstacle obstacle in Object.FindObjectsOfType<FadingObstacle>().OrderBy(o => o.name))
                sb.AppendLine(obstacle.name + ": alpha " + F(obstacle.GetComponent<Renderer>().material.color.a));
            foreach (DraggableObject crate in Object.FindObjectsOfType<DraggableObject>())
                sb.AppendLine(crate.name + ": position " + F(crate.transform.position));
            foreach (SmoothFollowTarget follow in Object.FindObjectsOfType<SmoothFollowTarget>())
                sb.AppendLine(follow.name + ": position " + F(follow.transform.position) + ", looking " + F(follow.transform.forward) + " at " + follow.target.name);
            // TrimEnd drops the newline left by the last AppendLine.
            return sb.ToString().TrimEnd();
        }
    }
}
