using UnityEngine;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// Animator state behaviour that plays a clip through the customer controller on state entry.
	/// </summary>
	public class BurgerAnimatorSound : StateMachineBehaviour 
	{
		public AudioClip sound;
		
		// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
		{
			// The animator must be on an object with BurgerCustomerController.
			BurgerCustomerController controller = animator.gameObject.GetComponent<BurgerCustomerController>();
			controller.PlayAudio(sound);
		}
	}
}
