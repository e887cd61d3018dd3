using UnityEngine;

public class DiscoSongContentPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDisable()
    {
        // Every child is destroyed on disable, so the panel comes back empty the next time it is
        // enabled.
        foreach (Transform i in gameObject.transform)
        {
            Destroy(i.gameObject);
        }
    }

    public void CenterScrollView()
    {
        gameObject.transform.localPosition = new Vector3(-1, gameObject.transform.position.y, gameObject.transform.position.z);
    }
}
