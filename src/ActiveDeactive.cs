/*
 * At startup, hands each named object list to the animator's AnimationItemState behaviours whose
 * name matches exactly, so those behaviours can switch scene objects on and off.
 */
using UnityEngine;

public class ActiveDeactive : MonoBehaviour {

    [System.Serializable]
    public struct AnimationItems
    {
        public string name;
        public GameObject[] items;
    }

    public AnimationItems[] animItems;

    private Animator animator;

    void Start ()
    {
        animator = GetComponent<Animator>();

        AnimationItemState[] sts = animator.GetBehaviours<AnimationItemState>();
        for (int i = 0; i < sts.Length; i++)
        {
            AnimationItemState item = sts[i];
            for (int j = 0; j < animItems.Length; j++)
            {
                // If two entries share a name, the later one wins.
                if (string.Compare(item.name,animItems[j].name) == 0)
                    item.items =  animItems[j].items;
            }
        }
	}
}
