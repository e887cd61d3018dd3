/*
 * Shows the sprite picked by index at an anchor, then fades it while sliding it 3 units up and
 * back, and destroys itself once it is transparent.
 */
using UnityEngine;

public class DiscoStatusInspirationLabel : MonoBehaviour {

    public Transform position;
    public int index;

    public Sprite[] statusLabelSprites;
    private Vector3 newPosition;
    private float alpha;
    private float time;

	// Use this for initialization
	void Start ()
    {
        alpha = 1f;
        gameObject.GetComponent<SpriteRenderer>().sprite = statusLabelSprites[index];
        gameObject.transform.position = position.position;
        newPosition = position.position + new Vector3(0, 3, -3);
	}
	
	// Update is called once per frame
	void Update ()
    {

        // Fade out label
        alpha = alpha - 0.03f;
        gameObject.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, alpha);

        // Alpha falls by 0.03 per frame and passes zero on frame 34, which is about 0.57 s at 60
        // fps, before the one-second slide ends.
        if(gameObject.GetComponent<SpriteRenderer>().color.a <= 0)
        {
            Destroy(gameObject);
        }

        // Move up label
        time += Time.deltaTime;
        transform.position = Vector3.Lerp(position.position, newPosition, time);

	}
}
