// Stand-in for Unity 5's UnityEngine.Physics: ray, sphere and overlap queries against collider world bounds, and the
// fixed step (hooked on Engine.PhysicsStep) that integrates rigidbodies, pushes them out of solid colliders and sends
// OnTrigger*/OnCollision* messages when bounds start, keep or stop overlapping.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers = true;

        const float ContactSkin = 0.01f;

        class Contact
        {
            public Collider a, b;
            public bool trigger;
        }

        static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

        internal static void Hook()
        {
            Engine.PhysicsStep -= Step;
            Engine.PhysicsStep += Step;
        }

        static long Key(Collider a, Collider b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) ^ (uint)y : (y << 32) ^ (uint)x;
        }

        static List<Collider> ActiveColliders()
        {
            var list = new List<Collider>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                var c = (Collider)o;
                if (c.Active)
                    list.Add(c);
            }
            return list;
        }

        static List<Collider> Candidates(int layerMask, QueryTriggerInteraction query)
        {
            bool triggers = query == QueryTriggerInteraction.Collide || (query == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            List<Collider> list = ActiveColliders();
            list.RemoveAll(c => (layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !triggers));
            return list;
        }

        #region Rays and casts
        internal static bool RayBounds(Collider c, Ray ray, float radius, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Bounds b = c.bounds;
            b.Expand(radius * 2f);
            Vector3 lo = b.min, hi = b.max, o = ray.origin, d = ray.direction;
            if (d == Vector3.zero)
                return false;
            if (o.x > lo.x && o.x < hi.x && o.y > lo.y && o.y < hi.y && o.z > lo.z && o.z < hi.z)
                return false;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tMin) { tMin = t1; axis = i; }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                    return false;
            }
            if (axis < 0 || tMin < 0f || tMin > maxDistance)
                return false;
            Vector3 normal = Vector3.zero;
            normal[axis] = d[axis] > 0f ? -1f : 1f;
            hit.m_Collider = c;
            hit.distance = tMin;
            hit.normal = normal;
            hit.point = ray.GetPoint(tMin) - normal * radius;
            return true;
        }

        static RaycastHit[] Cast(Ray ray, float radius, float maxDistance, int layerMask, QueryTriggerInteraction query)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Candidates(layerMask, query))
            {
                RaycastHit hit;
                if (RayBounds(c, ray, radius, maxDistance, out hit))
                    hits.Add(hit);
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        static bool CastFirst(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction query)
        {
            RaycastHit[] hits = Cast(ray, radius, maxDistance, layerMask, query);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastFirst(ray, 0f, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        /// <summary>
        /// Hits come back sorted nearest first here, whereas Unity's RaycastAll gives them in no
        /// defined order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray, 0f, maxDistance, layerMask, queryTriggerInteraction);
        }

        /// <summary>
        /// The sphere is swept as a ray against each bounds box grown by the radius on every side,
        /// which has square corners rather than a sphere sweep's rounded ones. For example, with
        /// radius 0.5 and a unit box at the origin, a ray along x at y = 0.9, z = 0.9 hits the
        /// grown box. The exact sweep would pass about 0.57 from the box's edge and miss, as in
        /// Unity.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastFirst(ray, radius, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(new Ray(origin, direction), radius, maxDistance, layerMask, queryTriggerInteraction);
        }
        #endregion

        #region Overlaps
        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Candidates(layerMask, queryTriggerInteraction).Exists(c => c.bounds.SqrDistance(position) <= radius * radius);
        }

        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // The capsule is tested as points along its axis, spaced at most a quarter of the
            // radius apart. For example, length 2 and radius 1 give steps = 8, so 9 points 0.25
            // apart, each checked against the bounds within the radius. A box that only grazes the
            // capsule surface between two samples is not counted, unlike Unity's exact capsule
            // test.
            int steps = Math.Max(1, (int)Math.Ceiling((end - start).magnitude / Math.Max(radius * 0.25f, 1e-3f)));
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                Bounds b = c.bounds;
                for (int i = 0; i <= steps; i++)
                    if (b.SqrDistance(Vector3.Lerp(start, end, (float)i / steps)) <= radius * radius)
                        return true;
            }
            return false;
        }

        #endregion

        #region Simulation
        static void Step(float dt)
        {
            var bodies = new List<Rigidbody>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
                bodies.Add((Rigidbody)o);
            foreach (Rigidbody body in bodies)
                body.Integrate(dt);

            List<Collider> colliders = ActiveColliders();
            var owner = new Dictionary<Collider, Rigidbody>();
            foreach (Collider c in colliders)
                owner[c] = c.attachedRigidbody;

            foreach (Collider c in colliders)
            {
                Rigidbody body = owner[c];
                if (body == null || body.isKinematic || !body.detectCollisions || c.isTrigger)
                    continue;
                foreach (Collider other in colliders)
                {
                    Rigidbody otherBody = owner[other];
                    if (other.isTrigger || otherBody == body || (otherBody != null && !otherBody.detectCollisions))
                        continue;
                    Vector3 normal;
                    float depth = Penetration(c.bounds, other.bounds, out normal);
                    if (depth <= 0f)
                        continue;
                    // Penetration pushes along the single world axis of least bounds overlap. For
                    // example, overlaps of 0.2 on x, 0.5 on y and 1 on z pick x. When both bodies
                    // are dynamic, each is pushed by half the depth, 0.1, whatever their masses.
                    // Unity's solver instead weighs the correction by mass and uses the shapes'
                    // real contact normal.
                    bool shared = otherBody != null && !otherBody.isKinematic;
                    body.Push(normal * (shared ? depth * 0.5f : depth), normal);
                }
            }

            var current = new Dictionary<long, Contact>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = owner[a], rb = owner[b];
                    if ((ra == null && rb == null) || ra == rb)
                        continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic))
                        continue;
                    Bounds ba = a.bounds;
                    if (!trigger)
                        ba.Expand(ContactSkin);
                    if (ba.Intersects(b.bounds))
                        current[Key(a, b)] = new Contact { a = a, b = b, trigger = trigger };
                }
            }

            Dictionary<long, Contact> previous = contacts;
            contacts = current;
            foreach (var pair in current)
                Report(pair.Value, previous.ContainsKey(pair.Key) ? "Stay" : "Enter", owner);
            foreach (var pair in previous)
            {
                Contact c = pair.Value;
                if (!current.ContainsKey(pair.Key) && c.a.Active && c.b.Active)
                    Report(c, "Exit", owner);
            }
        }

        static float Penetration(Bounds a, Bounds b, out Vector3 normal)
        {
            normal = Vector3.zero;
            float best = float.PositiveInfinity;
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            for (int i = 0; i < 3; i++)
            {
                float overlap = Math.Min(amax[i], bmax[i]) - Math.Max(amin[i], bmin[i]);
                if (overlap <= 0f)
                    return 0f;
                if (overlap < best)
                {
                    best = overlap;
                    normal = Vector3.zero;
                    normal[i] = a.center[i] >= b.center[i] ? 1f : -1f;
                }
            }
            return best;
        }

        static void Report(Contact c, string phase, Dictionary<Collider, Rigidbody> owner)
        {
            if (c.trigger)
            {
                Send(c.a, "OnTrigger" + phase, c.b, owner);
                Send(c.b, "OnTrigger" + phase, c.a, owner);
                return;
            }
            Send(c.a, "OnCollision" + phase, MakeCollision(c.b), owner);
            Send(c.b, "OnCollision" + phase, MakeCollision(c.a), owner);
        }

        static Collision MakeCollision(Collider other)
        {
            return new Collision { m_Collider = other };
        }

        static void Send(Collider target, string message, object argument, Dictionary<Collider, Rigidbody> owner)
        {
            if (target == null || target.gameObject == null)
                return;
            target.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            Rigidbody body;
            if (owner.TryGetValue(target, out body) && body != null && body.gameObject != target.gameObject)
                body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
        }
        #endregion
    }
}
