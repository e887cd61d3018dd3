using UnityEngine;

namespace Lanvano.SteeringBehaviours
{
    /// <summary>
    /// Tuning shared by every behaviour: priority is the chance of skipping the behaviour in a
    /// frame, weight scales its force.
    /// </summary>
    [System.Serializable]
    public class SteeringProperties
    {
        [Range(0, 1)]
        public float priority = 0;
        public float weight   = 1;
    }

    /// <summary>
    /// Tuning of a neighbourhood behaviour: members nearer than minDistance always count, members
    /// up to maxDistance count when the cosine of their angle from the heading exceeds cosViewAngle.
    /// </summary>
    [System.Serializable]
    public class ExtendedSteeringProperties
    {
        public float minDistance  = 1;
        public float maxDistance  = 5;
        [Range(-1, 1)]
        public float cosViewAngle = 0;
        public SteeringProperties basic = new SteeringProperties();
    }
}
