/*
 * Enlarges a scroll item as it nears its grandparent's x position shifted by sensitivity, using
 * scale = 1 + 1/(1 + 10·offset), capped at maxScale.
 */
using UnityEngine;

public class ScrollElementsScale : MonoBehaviour {

    public int sensitivity;
    private GameObject parentObj;
    private GameObject grandParentObj;
    private bool isDraging;

    public float maxScale = 1.3f;

    // Use this for initialization
    void Start()
    {
        parentObj = gameObject.transform.parent.gameObject;
        grandParentObj = parentObj.transform.parent.gameObject;

    }

    // Update is called once per frame
    void Update()
    {
        float dist = Mathf.Abs(grandParentObj.transform.position.x - gameObject.transform.position.x - sensitivity) * 10;
        // For example, an offset of 0.5 gives 1 + 1/6 ≈ 1.17, and offsets under about 0.23 reach
        // the 1.3 cap.
        float scales = 1 + (1 / (1 + dist));

        if (scales > maxScale)
        {
            scales = maxScale;
        }
        else if (scales < 1)
        {
            scales = 1;
        }
        transform.localScale = new Vector3(scales, scales, scales);
    }
}
