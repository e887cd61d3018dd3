/*
 * Customer state for a wrong or late order. On entry it cross-fades into an angry animation and
 * plays the angry sound. Once the animator has left that animation and is not mid-transition, it
 * raises walkAwayTrigger so the walk-away transition can fire.
 */
using System;
using UnityEngine;

namespace Lanvano.BurgerMaker
{
    public class BMCAngryWithOrder : FSMState<BurgerCustomerController>
	{
        string[] angryStates = new string[] { "E_Angry" };

        int chosenHash;

        public BMCAngryWithOrder() : base() { }
        public BMCAngryWithOrder(FSMTransition<BurgerCustomerController>[] trans) : base(trans) { }

        public override void OnStateEnter(BurgerCustomerController owner)
        {
            owner.StopLooking();
            // With one entry in angryStates the random index is always 0. Adding more names makes
            // the pick random.
            chosenHash = Animator.StringToHash(angryStates[UnityEngine.Random.Range(0, angryStates.Length)]);
            owner.Animator.CrossFade(chosenHash, 0.1f);
            owner.PlayAudio(CustomerMood.Angry);
        }

        public override void OnStateUpdate(BurgerCustomerController owner)
        {
		    var stateInfo = owner.Animator.GetCurrentAnimatorStateInfo (0);
            var isInTransition = owner.Animator.IsInTransition (0);
			
            // During the cross-fade the current state is still the previous one, whose hash
            // differs from chosenHash. Without the transition check the trigger would fire at
            // once.
            if (!isInTransition && stateInfo.shortNameHash != chosenHash)
            {
                owner.walkAwayTrigger = true;
            }
        }
	}
}
