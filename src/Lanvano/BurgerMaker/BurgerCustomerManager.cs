/*
 * Pools eight customers and releases them to bar seats over time. Start creates all of them
 * inactive at the start positions and queues them, and the level start event activates them.
 * Update sends the next queued customer while the timer runs, a seat is free, fewer seats are
 * occupied than the level allows, and the spacing delay has passed. Customers return through
 * AddToQueue after walking away, and the level reset event repositions and requeues all of them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Lanvano.BurgerMaker
{
    //With queue object pooling class and transform array
    public class BurgerCustomerManager : SingletonMonoBehaviour<BurgerCustomerManager>
    {
        /// <summary>
        /// This is the pool size: every customer is created up front and reused.
        /// </summary>
        const int maxNumOfCustomers = 8;
        /// <summary>
        /// Every controller's maxWaitForOrderTime is set to this, so impatience starts after 15
        /// seconds.
        /// </summary>
        const int waitForOrderTime = 30;

        public GameObject maleCustomerPrefab;
        public GameObject femaleCustomerPrefab;
        public Transform[] startPositions;
        public BurgerTimer timer;

        float timeLastCustomer;
        /// <summary>
        /// delay counts down only while some seat is occupied. timeLastCustomer enforces a minimum
        /// 2 second gap between sends.
        /// </summary>
        float delay;

        GameObject[] activeCustomers;
        Queue<BurgerCustomerController> customerQueue;

        BurgerGameController gameController;

        void Start()
        {
            gameController = BurgerGameController.Instance;
            activeCustomers = new GameObject[maxNumOfCustomers];
            customerQueue = new Queue<BurgerCustomerController>(maxNumOfCustomers);
            this.CreateTheBeasts();

            BurgerGameController.OnLevelStartEvent += HandleOnLevelStartEvent;
            BurgerGameController.OnLevelResetEvent += ResetCustomers;
        }

        void Update()
        {
            if (customerQueue.Count == 0 || !timer.Ticking)
                return;

            if (gameController.AllBarSeatsTaken())
                return;

            int numBarPositions = gameController.NumBarSeats();
            // The level caps the seats in use: level 0 allows 1, level 2 allows 3, and never more
            // than the bar has.
            int numAvailablePositions = Mathf.Clamp(gameController.CurrentLevel + 1, 0, numBarPositions);

            // Occupied seats are the total minus free ones. For example, with 4 seats, 1 free and
            // level 1 allowing 2, 3 >= 2 so nobody is sent.
            if (numBarPositions - gameController.FreeBarPositions() >= numAvailablePositions)
                return;

            // With an empty bar all waiting is skipped and the next customer goes at once.
            if (!gameController.AllBarSeatsEmpty())
            {
                if (delay > 0)
                {
                    delay -= Time.deltaTime;
                    return;
                }

                // If the delay is used up but the last customer left under 2 seconds ago, a fresh
                // 2 second wait is imposed.
                if (Time.time - timeLastCustomer < 2)
                {
                    delay = 2;
                    return;

                }
            }

            // Get next customer, set budget and place target
            float calculatedDelay = 0f;
            float maxDelay = 0f;

            var newCustomer = customerQueue.Dequeue();

            // Early levels fill seats in order with 6 to 10 seconds spacing. Later levels pick an
            // empty seat, and the base delay shrinks as the level nears MaxLevel.
            if (gameController.CurrentLevel <= 2)
            {
                newCustomer.SetTargetSeat(gameController.GetSequentialBarSeatPosition());
                maxDelay = 10f;
                calculatedDelay = UnityEngine.Random.Range(6f, maxDelay);
            }
            else
            {
                newCustomer.SetTargetSeat(gameController.GetEmptyBarSeatPosition());
                maxDelay = 12f;
                float randomPart = UnityEngine.Random.Range(0f, 7f);
                // For example, with MaxLevel 10 at level 5 the base is 0.5 * 12 = 6, plus 0 to 7
                // random. At level 10 the 0.1 floor gives 1.2.
                calculatedDelay = Mathf.Max(0.1f, (float)(gameController.MaxLevel - gameController.CurrentLevel) / gameController.MaxLevel)
                    * maxDelay;
                calculatedDelay += randomPart;
            }
            // The result is clamped to the range 0 to maxDelay, so 6 + 6.5 = 12.5 becomes 12.
            calculatedDelay = Mathf.Min(Mathf.Max(0, calculatedDelay), maxDelay);

            this.delay = calculatedDelay;
            timeLastCustomer = Time.time;
        }

        public void AddToQueue(BurgerCustomerController controller)
        {
            // A customer already queued is ignored, so nothing is queued twice.
            if (customerQueue.Contains(controller))
                return;

            controller.maxWaitForOrderTime = waitForOrderTime;
            controller.GenerateNewLooks();

            // Requeued customers are faced like the start position nearest to where they stopped.
            controller.transform.rotation = ClosestStartPositionRotation(controller.transform.position);

            customerQueue.Enqueue(controller);
        }

        public void ResetCustomers()
        {
            // The queue is cleared first so AddToQueue's duplicate check skips no one. Each
            // customer is then reset, placed round-robin over the start positions and deactivated
            // until the next level start.
            customerQueue.Clear();

            int index = 0;
            for (int i = 0; i < activeCustomers.Length; i++)
            {
                var customer = activeCustomers[i];
                var controller = customer.GetComponent<BurgerCustomerController>();
                controller.ResetCustomer();

                var trans = startPositions[index];
                customer.transform.position = trans.position;
                customer.transform.rotation = trans.rotation;

                AddToQueue(controller);
                customer.SetActive(false);

                index = (index + 1) % startPositions.Length;
            }

            // No spacing from the previous level carries over.
            timeLastCustomer = 0;
            delay = 0f;
        }

        /// <summary>
        /// The loop rerolls with i-- whenever a sex would exceed twice the other's count. For
        /// example, with 3 males and 1 female another male is refused, since 3 &gt; 2.
        /// </summary>
        void CreateTheBeasts()
        {
            int numMale = 0;
            int numFemale = 0;

            int startPositionIndex = 0;
            for (int i = 0; i < maxNumOfCustomers; i++)
            {
                int randomSex = UnityEngine.Random.Range(0, 2);
                GameObject customer = null;

                if (randomSex == 0)
                {
                    if (numMale > numFemale * 2)
                    {
                        i--;
                        continue;
                    }

                    customer = maleCustomerPrefab;
                    numMale++;
                }
                else
                {
                    if (numFemale > numMale * 2)
                    {
                        i--;
                        continue;
                    }

                    customer = femaleCustomerPrefab;
                    numFemale++;
                }

                customer = Instantiate<GameObject>(customer);
                customer.name = "Customer " + i.ToString();

                var controller = customer.GetComponent<BurgerCustomerController>();
                // The wait must be set before Initialize, whose ResetCustomer copies it into the
                // wait timer and the bubble duration.
                controller.maxWaitForOrderTime = waitForOrderTime;
                controller.Initialize();

                var trans = startPositions[startPositionIndex];
                customer.transform.position = trans.position;
                customer.transform.rotation = trans.rotation;

                customerQueue.Enqueue(controller);
                activeCustomers[i] = customer;
                customer.SetActive(false);
                startPositionIndex = (startPositionIndex + 1) % startPositions.Length;
            }
        }

        Quaternion ClosestStartPositionRotation(Vector3 target)
        {
            // Linear search by squared distance, which needs at least one start position.
            float minSqrMag = (startPositions[0].position - target).sqrMagnitude;
            Transform closest = startPositions[0];

            for (int i = 1; i < startPositions.Length; i++)
            {
                float sqrMag = (startPositions[i].position - target).sqrMagnitude;
                if (sqrMag < minSqrMag)
                {
                    minSqrMag = sqrMag;
                    closest = startPositions[i];
                }
            }
            return closest.rotation;
        }

        
        void HandleOnLevelStartEvent()
        {
            for (int i = 0; i < activeCustomers.Length; i++)
            {
                activeCustomers[i].SetActive(true);
            }
        }

        void OnDestroy()
        {
            // Both handlers are removed from the static events so they stop calling this manager
            // once it is destroyed.
            BurgerGameController.OnLevelResetEvent -= ResetCustomers;
            BurgerGameController.OnLevelStartEvent -= HandleOnLevelStartEvent;
        }
    }
}
