using UnityEngine;

namespace Lanvano.BurgerMaker
{
    /// <summary>
    /// A bar stool: the diner sitting on it, and the waypoints that lead to it, the last one being
    /// the stool itself.
    /// </summary>
    public class BurgerSeatPosition : MonoBehaviour
    {
        public Transform[] path;

        GameObject owner;

        public Vector3 FinalPosition
        {
            get { return path[path.Length - 1].position; }
        }

        public bool IsTaken()
        {
            return owner != null;
        }

        public void TakeSeat(GameObject customer)
        {
            owner = customer;
        }

        public void ReleaseSeat()
        {
            owner = null;
        }

        public GameObject GetOwner()
        {
            return owner;
        }

        public Transform[] GetPath()
        {
            return path;
        }
    }
}
