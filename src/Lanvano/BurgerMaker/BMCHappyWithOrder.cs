/*
 * Customer state for a correct order. On entry the customer pays, starts a randomly chosen eating
 * animation with the eating cloud and happy sound, and logs a total-burgers analytics event. Each
 * frame it waits until the animator leaves states tagged Eating, then raises walkAwayTrigger. The
 * cloud is stopped partway through eating and again on exit.
 */
using System;
using UnityEngine;

namespace Lanvano.BurgerMaker
{
	public class BMCHappyWithOrder : FSMState<BurgerCustomerController>
	{
        string[] happyStates = new string[] { "E_Fast_Eating", "E_Fast_Eating_2" };
        /// <summary>
        /// This is the hash of the animator tag "Eating". Comparing tags rather than state names
        /// lets either eating clip count.
        /// </summary>
        int tagHash;
        int chosenHash;

        public BMCHappyWithOrder() : base() { tagHash = Animator.StringToHash("Eating"); }
        public BMCHappyWithOrder(FSMTransition<BurgerCustomerController>[] trans) : base(trans) 
        { tagHash = Animator.StringToHash("Eating"); }

        public override void OnStateEnter(BurgerCustomerController owner)
        {
            owner.Pay();
            owner.StopLooking();

            chosenHash = Animator.StringToHash(happyStates[UnityEngine.Random.Range(0, happyStates.Length)]);

            owner.Animator.CrossFade(chosenHash, 0.1f);

            owner.eatingCloud.Play();
            owner.PlayAudio(CustomerMood.Happy);
			
			AnalyticsProxy.LogEvent (BurgerAnalytics.Instance.eTotalBurgers);
        }

        public override void OnStateUpdate(BurgerCustomerController owner)
        {
            var stateInfo = owner.Animator.GetCurrentAnimatorStateInfo (0);
            if (owner.Animator.IsInTransition (0))
                return;

            // Checks are skipped while transitioning, because the current state during the
            // cross-fade is the one being left.
            if (stateInfo.tagHash != tagHash)
            {
                owner.walkAwayTrigger = true;
            }
            else if (stateInfo.normalizedTime > 0.46f)
            {
                if (owner.eatingCloud.isPlaying)
                    owner.eatingCloud.Stop();
            }
        }

        public override void OnStateExit(BurgerCustomerController owner)
        {
            if (owner.eatingCloud.isPlaying)
                owner.eatingCloud.Stop();
        }
	}
}
