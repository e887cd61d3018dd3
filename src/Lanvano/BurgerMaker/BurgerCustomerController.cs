/*
 * Drives one burger customer. Initialize wires six state objects into a state machine whose
 * transitions read seat, trigger, order and timer fields here, and Update ticks it each frame. The
 * states call the public helpers for navigation, the order bubble, animator parameters, audio and
 * looking. Movement uses root motion: the NavMeshAgent supplies the path and desired velocity, the
 * animator moves the body, and OnAnimatorMove feeds that motion back to the agent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Lanvano.BurgerMaker
{
    [RequireComponent(typeof(NavMeshAgent), typeof(Animator))]
    public class BurgerCustomerController : MonoBehaviour
    {
        public ParticleSystem eatingCloud;
        public SkinnedMeshRenderer headRenderer;

        public AudioClip happyAudio;
        public AudioClip angryAudio;
        public AudioClip impatientAudio;
        public OrderBubble orderBubblePrefab;
        public ParticleSystem questionParticlesPrefab;

        public Vector3 questionParticlesOffset = new Vector3(0f, 1.2f, 0f);

        /// <summary>
        /// Holds the seconds left before the order counts as failed. BMCWaitForOrder counts it down
        /// and ResetOrder sets it back to maxWaitForOrderTime.
        /// </summary>
        [NonSerialized]
        public float currentWaitTime;
        /// <summary>
        /// walkAwayTrigger and reachedTargetTrigger are one-shot flags. States set them, and the
        /// FSM condition that reads one clears it, so each raise causes at most one transition.
        /// </summary>
        [NonSerialized]
        public bool walkAwayTrigger;
        [NonSerialized]
        public bool reachedTargetTrigger;

        /// <summary>
        /// The default of 5 is overwritten by the manager before Initialize and on every requeue.
        /// </summary>
        [NonSerialized]
        public int maxWaitForOrderTime = 5;
        [NonSerialized]
        public NavMeshAgent navAgent;

        private BurgerSeatPosition targetSeat;
        private PathNavigator pathNavigator = new PathNavigator();
        private OrderBubble currentOrder;
        /// <summary>
        /// This is the burger handed over by the player. It is null until something is served, so
        /// before that only the timeout can make the order wrong.
        /// </summary>
        private Ingredient[] givenBurger;

        private DefaultInitializerEx defaultInitializer;
        private LookAt lookAt;
        private Collider collider;
        private AudioSource audioSource;

        #region state machine
        private Animator animator;
        public Animator Animator
        {
            get { return animator; }
        }

        private int param_SpeedHash;
        private int param_DirectionHash;
        private int param_AngularSpeedHash;

        private int state_TurnOnSpotHash;
        private int state_WalkRunHash;

        private FSM<BurgerCustomerController> stateMachine;

        private bool isInRotation;
        private bool initialized;

        /// <summary>
        /// Each customer has its own state instances, because the states keep per-visit fields such
        /// as chosen animation hashes and the impatience flag.
        /// </summary>
        BMCWaitForOrder waitForOrder = new BMCWaitForOrder();
        BMCWaitForEmptyBarPosition waitForEmptyBarPos = new BMCWaitForEmptyBarPosition();
        BMCWalkTowardsBar walkTowardsBar = new BMCWalkTowardsBar();
        BMCWalkAway walkAway = new BMCWalkAway();
        BMCAngryWithOrder angryWithOrder = new BMCAngryWithOrder();
        BMCHappyWithOrder happyWithOrder = new BMCHappyWithOrder();

        /// <summary>
        /// This maps directly onto the collider's enabled flag. It is switched on only while the
        /// customer waits for an order.
        /// </summary>
        public bool Interactable
        {
            get { return collider.enabled; }
            set { collider.enabled = value; }
        }
        public PathNavigator PathNavigator
        {
            get { return pathNavigator; }
        }

        public BurgerSeatPosition TargetSeat
        {
            get { return targetSeat; }
        }

        /// <summary>
        /// The manager already calls Initialize right after instantiating, so this second call
        /// returns early through the initialized flag.
        /// </summary>
        void Start()
        {
            Initialize();
        }

        void Update()
        {
            stateMachine.OnStateMachineUpdate();
        }

        #endregion

        void OnAnimatorMove()
        {
            // A zero delta would divide by zero below.
            if (Time.deltaTime == 0)
                return;

            // The animator's displacement this frame becomes the agent's velocity, keeping the
            // agent's path progress in step with the animated body.
            navAgent.velocity = animator.deltaPosition / Time.deltaTime;
            transform.rotation = animator.rootRotation;

            // The root rotation is then eased toward the agent's heading by at most angularSpeed
            // degrees per second. For example, 120 at 60 fps allows 2 degrees per frame.
            if (navAgent.desiredVelocity.sqrMagnitude > 0f)
            {
                Quaternion targetQuat = Quaternion.LookRotation(navAgent.desiredVelocity);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetQuat,
                    navAgent.angularSpeed * Time.deltaTime);
            }
        }

        public void Initialize()
        {
            if (initialized)
                return;
            
            audioSource = GetComponent<AudioSource>();
            defaultInitializer = GetComponent<DefaultInitializerEx>();
            navAgent = GetComponent<NavMeshAgent>();
            // OnAnimatorMove sets the rotation, so the agent must not rotate the transform itself.
            navAgent.updateRotation = false;
            lookAt = GetComponent<LookAt>();
            collider = GetComponent<Collider>();

            Interactable = false;

            // One order bubble is created per customer and reused across visits. It follows this
            // transform via parent and baseOffset but sits under the game's instantiated-objects
            // root.
            currentOrder = Instantiate(orderBubblePrefab);
            currentOrder.parent = this.transform;
            currentOrder.baseOffset = new Vector3(0f, 1.3f, -0.4f);
            currentOrder.transform.SetParent(BurgerGameController.Instance.inGameInstantiatedParent, false);

            animator = GetComponent<Animator>();
            param_SpeedHash = Animator.StringToHash("Speed");
            param_DirectionHash = Animator.StringToHash("Direction");
            param_AngularSpeedHash = Animator.StringToHash("AngularSpeed");
            state_TurnOnSpotHash = Animator.StringToHash("TurnOnSpot");
            state_WalkRunHash = Animator.StringToHash("Walk/Run");


            FSMCondition hasTargetSeat = new FSMCondition(() => (targetSeat != null));
            // The flag is read and cleared in one step, so a trigger is consumed by the first
            // evaluation.
            FSMCondition hasReachedTarget = new FSMCondition(() =>
            {
                bool result = reachedTargetTrigger;
                reachedTargetTrigger = false;
                return result;
            });

            FSMCondition isOrderCorrect = new FSMCondition(() => givenBurger != null && 
                BurgerUtils.CompareOrders(currentOrder.GetOrder(), givenBurger));

            // A wrong order is either a mismatched burger or the wait timer reaching zero, with or
            // without a burger.
            FSMCondition isOrderWrong = new FSMCondition(() => 
                (givenBurger != null && !BurgerUtils.CompareOrders(currentOrder.GetOrder(), givenBurger)) || currentWaitTime <= 0f);

            FSMCondition shouldWalkAway = new FSMCondition(() =>
            {
                bool result = walkAwayTrigger;
                walkAwayTrigger = false;
                return result;
            });

            // The resulting cycle is wait for seat, walk to bar, wait for order, happy or angry,
            // walk away, and back to wait for seat.
            var doWalkTowardsBar = new FSMTransition<BurgerCustomerController>(walkTowardsBar, hasTargetSeat);
            var doIdleAtBarPosition = new FSMTransition<BurgerCustomerController>(waitForOrder, hasReachedTarget);
            var doIdleEmptyBar = new FSMTransition<BurgerCustomerController>(waitForEmptyBarPos, hasReachedTarget);
            var doWalkAway = new FSMTransition<BurgerCustomerController>(walkAway, shouldWalkAway);
            var doHappyWithOrder = new FSMTransition<BurgerCustomerController>(happyWithOrder, isOrderCorrect);
            var doAngryWithOrder = new FSMTransition<BurgerCustomerController>(angryWithOrder, isOrderWrong);
            waitForEmptyBarPos.AddTransition(doWalkTowardsBar);
            walkTowardsBar.AddTransition(doIdleAtBarPosition);
            waitForOrder.SetTransitions(new FSMTransition<BurgerCustomerController>[] { doHappyWithOrder, doAngryWithOrder });
            happyWithOrder.AddTransition(doWalkAway);
            angryWithOrder.AddTransition(doWalkAway);
            walkAway.AddTransition(doIdleEmptyBar);

            // stateMachine must exist before ResetCustomer, which calls ChangeState on it.
            // initialized is set last, after all setup has run.
            stateMachine = new FSM<BurgerCustomerController>(this, waitForEmptyBarPos);
            stateMachine.OnStateMachineEnter();

            ResetCustomer();

            initialized = true;
        }

        public void PlayQuestionsEffect()
        {
            // Each call instantiates a new particle system under the customer at
            // questionParticlesOffset, 1.2 units up by default.
            if (questionParticlesPrefab == null)
                return;
            
            ParticleSystem question = Instantiate(questionParticlesPrefab);
            question.transform.SetParent(transform, false);
            question.transform.localPosition = questionParticlesOffset;

            question.Play();
        }

        public void Pay()
        {
            // This is called on entering the happy state, while targetSeat is still set, so coins
            // land at that seat. Success is reported from the full wait and the time left, for
            // example 30 and 18.
            BurgerGameController.Instance.DropCoins(currentOrder.GetPrice(), targetSeat);
            BurgerGameController.Instance.RegisterSuccessRate(maxWaitForOrderTime, currentWaitTime);
        }

        public void GiveBurger(Ingredient[] burger)
        {
            this.givenBurger = burger;
        }

        public void GoTo(Vector3 target)
        {
            navAgent.SetDestination(target);
        }

        public bool IsStopping()
        {
            // The pathPending check stops a freshly set destination from reading as already
            // reached before its path is computed.
            return !navAgent.pathPending && navAgent.remainingDistance <= navAgent.stoppingDistance;
        }

        public void ThinkOfOrder()
        {
            currentOrder.SetOrder(BurgerOrderGenerator.Instance.GetOrder());
        }

        public void EnableOrder()
        {
            this.currentOrder.Enable();
            this.currentOrder.StartCountdown();
        }

        public void RemoveOrder()
        {
            this.currentOrder.ResetOrder();
            this.currentOrder.Disable();
        }

        public void GenerateNewLooks()
        {
            defaultInitializer.SetDefaults();
        }

        public void ResetCustomer()
        {
            // Clears order and burger, frees any seat, empties the path and forces the
            // wait-for-seat state, whatever the current state is.
            this.ResetOrder();
            this.SetTargetSeat(null);
            this.pathNavigator.ResetPath();

            stateMachine.ChangeState(waitForEmptyBarPos);
        }

        public void ResetOrder()
        {
            this.givenBurger = null;
            // The bubble's duration is given the same value as the wait timer, so both start from
            // the same length.
            this.currentWaitTime = maxWaitForOrderTime;
            if (currentOrder != null)
            {
                this.currentOrder.duration = maxWaitForOrderTime;
                this.RemoveOrder();
            }
        }

        public void LookAtCamera()
        {
            if (this.lookAt == null)
                return;

            // The target is a snapshot of the camera position, so states call this every frame to
            // follow the camera.
            this.lookAt.target = Camera.main.transform.position;
            this.lookAt.looking = true;
        }

        public void StopLooking()
        {
            this.lookAt.looking = false;
        }

        public void SetTargetSeat(BurgerSeatPosition seat)
        {
            // The previous seat is released first so a customer never holds two. With null the
            // method only releases, leaving pathNavigator untouched.
            if (targetSeat != null)
            {
                targetSeat.ReleaseSeat();
                targetSeat = null;
            }

            targetSeat = seat;
            if (targetSeat == null)
                return;
            
            targetSeat.TakeSeat(gameObject);
            pathNavigator.SetPath(targetSeat.GetPath());
        }

        public void SetSpeedParameters()
        {
            // Speed is capped at the agent's maximum and damped over 0.05 seconds before reaching
            // the blend parameter.
            float speed = Mathf.Clamp(navAgent.desiredVelocity.magnitude, 0f, navAgent.speed);
            animator.SetFloat(param_SpeedHash, speed, 0.05f, Time.deltaTime);
        }

        public void SetRotationParameters(Vector3 dir)
        {
            // Local angle
            Vector3 localDir = Quaternion.Inverse(this.transform.rotation) * dir;
            // dir is converted to local space and its yaw taken. A direction straight to the right
            // gives Atan2(1, 0) = 90 degrees and an angular speed of 90 / 0.2 = 450.
            float angle = Mathf.Atan2(localDir.x, localDir.z) * Mathf.Rad2Deg;

            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            bool isInTransition = animator.IsInTransition(0);

            bool isInWalkRunState = stateInfo.shortNameHash == state_WalkRunHash;
            isInRotation = stateInfo.shortNameHash == state_TurnOnSpotHash;

            float smoothingForAngularSpeed = (isInWalkRunState || isInTransition) ? 0.25f : 0f;
            float angularSpeed = angle / 0.2f;
            // While turning on the spot or blending, the huge damping time all but freezes
            // Direction, so the turn is not retargeted midway. In other states Direction is set
            // directly.
            float smoothingForDirection = (isInRotation || isInTransition) ? 1000000f : 0f;

            // Update the animator
            animator.SetFloat(param_DirectionHash, angle, smoothingForDirection, Time.deltaTime);
            animator.SetFloat(param_AngularSpeedHash, angularSpeed, smoothingForAngularSpeed, Time.deltaTime);
        }

        public void SetRotationParamsTowardsDst()
        {
            SetRotationParameters(navAgent.desiredVelocity);
        }

        public void PlayAudio(CustomerMood state)
        {
            // angryAudio is the default, so a mood with no case still plays that clip.
            AudioClip clip = angryAudio;
            switch (state)
            {
                case CustomerMood.Angry:
                    clip = angryAudio;
                    break;
                case CustomerMood.Happy:
                    clip = happyAudio;
                    break;
                case CustomerMood.Impatient:
                    clip = impatientAudio;
                    break;
            }
            PlayAudio(clip);
        }

        public void PlayAudio(AudioClip audio)
        {
            if (audioSource == null)
                return;
            audioSource.PlayOneShot(audio);
        }

    }
}
