/*
 * Customer state that walks the seat path backwards out of the bar. Entry frees the seat and heads
 * for the previous waypoint. Each time the agent stops it heads for the next one back, and at the
 * last one it raises reachedTargetTrigger. Exit hands the customer back to the manager's queue.
 */
using UnityEngine;

namespace Lanvano.BurgerMaker
{
    public class BMCWalkAway : FSMState<BurgerCustomerController>
    {
        public BMCWalkAway() : base() { }
        public BMCWalkAway(FSMTransition<BurgerCustomerController>[] trans) : base(trans) { }

        public override void OnStateEnter(BurgerCustomerController owner)
        {
            // Passing null frees the seat for other customers but leaves the path in PathNavigator
            // as it is, and the backward walk follows that path.
            owner.SetTargetSeat(null);
            owner.StopLooking();

            owner.GoTo(owner.PathNavigator.GetNextWaypoint(Direction.Backward).position);
        }

        public override void OnStateUpdate(BurgerCustomerController owner)
        {
            if (owner.IsStopping())
            {
                if (owner.PathNavigator.AtLastWaypoint(Direction.Backward))
                {
                    owner.reachedTargetTrigger = true;
                }
                else
                {
                    owner.GoTo(owner.PathNavigator.GetNextWaypoint(Direction.Backward).position);
                }
            }

            owner.SetSpeedParameters();
            owner.SetRotationParamsTowardsDst();
        }

        public override void OnStateExit(BurgerCustomerController owner)
        {
            BurgerCustomerManager.Instance.AddToQueue(owner);
        }
    }
}
