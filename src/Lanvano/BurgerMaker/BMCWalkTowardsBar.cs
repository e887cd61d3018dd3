/*
 * Customer state that follows the seat's path forward to the bar. Entry picks the order and heads
 * for the first waypoint. Each time the agent stops it moves on, and at the last waypoint it
 * raises reachedTargetTrigger so waiting for the order begins.
 */
using UnityEngine;

namespace Lanvano.BurgerMaker
{
	public class BMCWalkTowardsBar : FSMState<BurgerCustomerController>
	{
        public BMCWalkTowardsBar() : base() { }
        public BMCWalkTowardsBar(FSMTransition<BurgerCustomerController>[] trans) : base(trans) { }

        public override void OnStateEnter(BurgerCustomerController owner)
        {
            owner.ThinkOfOrder();
            owner.GoTo(owner.PathNavigator.GetNextWaypoint(Direction.Forward).position);
        }

        public override void OnStateUpdate(BurgerCustomerController owner)
        {
            if (owner.IsStopping())
            {
                if (owner.PathNavigator.AtLastWaypoint(Direction.Forward))
                {
                    owner.reachedTargetTrigger = true;
                }
                else
                {
                    owner.GoTo(owner.PathNavigator.GetNextWaypoint(Direction.Forward).position);
                }
            }
            owner.LookAtCamera();
            
            owner.SetSpeedParameters();
            owner.SetRotationParamsTowardsDst();
        }
	}
}
