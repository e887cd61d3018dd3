/*
 * Idle state a customer starts in and returns to after walking away. Entry restores the wait timer
 * and clears the order; each frame only feeds animator parameters until a seat is assigned.
 */
using UnityEngine;

namespace Lanvano.BurgerMaker
{
	public class BMCWaitForEmptyBarPosition : FSMState<BurgerCustomerController>
	{
        public BMCWaitForEmptyBarPosition() : base() { }
        public BMCWaitForEmptyBarPosition(FSMTransition<BurgerCustomerController>[] trans) : base(trans) { }

        public override void OnStateEnter(BurgerCustomerController owner)
        {
            owner.currentWaitTime = owner.maxWaitForOrderTime;
            owner.ResetOrder();
        }

        public override void OnStateUpdate(BurgerCustomerController owner)
        {
            owner.SetSpeedParameters();
            owner.SetRotationParamsTowardsDst();
        }
	}
}
