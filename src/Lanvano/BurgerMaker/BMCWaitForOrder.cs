/*
 * Customer state while standing at the bar waiting to be served. Entry shows the order bubble,
 * makes the customer clickable and clears its nav path. Each frame turns the customer toward the
 * main camera and counts the wait timer down. After half the wait it plays an impatient animation
 * and a question effect once per visit, and leaving hides the order and disables clicks again.
 */
using System;
using UnityEngine;

namespace Lanvano.BurgerMaker
{
    public class BMCWaitForOrder : FSMState<BurgerCustomerController>
    {
        static string[] impatientAnimations = new string[]
        {
            "E_Impatient_1", "E_Impatient_2",
        };

        int chosenHash;
        bool didBecomeImpatient;

        public BMCWaitForOrder() : base() { }
        public BMCWaitForOrder(FSMTransition<BurgerCustomerController>[] trans) : base(trans) { }

        public override void OnStateEnter(BurgerCustomerController owner)
        {
            owner.EnableOrder();
            chosenHash = Animator.StringToHash(impatientAnimations[UnityEngine.Random.Range(0, impatientAnimations.Length)]);

            owner.Interactable = true;
            // Clearing the path stops the agent's desired velocity, so speed parameters settle to
            // idle while the customer turns toward the camera.
            owner.navAgent.ResetPath();
            didBecomeImpatient = false;
        }

        public override void OnStateUpdate(BurgerCustomerController owner)
        {
            owner.LookAtCamera();

            owner.SetSpeedParameters();

            var lookAtDir = Camera.main.transform.position - owner.transform.position;
            lookAtDir.y = 0;
            owner.SetRotationParameters(lookAtDir);

            // Once this reaches zero, the controller's isOrderWrong condition holds and the
            // customer turns angry.
            owner.currentWaitTime -= Time.deltaTime;

            // With the manager's 30 second wait this fires when under 15 seconds remain. The flag
            // limits it to one time per entry.
            if (!didBecomeImpatient && owner.currentWaitTime < owner.maxWaitForOrderTime * 0.5f)
            {
                didBecomeImpatient = true;

                owner.Animator.CrossFade(chosenHash, 0.2f);
                owner.PlayQuestionsEffect();
            }
        }

        public override void OnStateExit(BurgerCustomerController owner)
        {
            owner.Interactable = false;
            owner.RemoveOrder();
        }
    }
}
