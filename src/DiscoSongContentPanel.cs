using UnityEngine;

public class DiscoSongContentPanel : MonoBehaviour {

    public SongButton songButton;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// One entry per song of the chosen difficulty: its name, its saved best stars, the lock with
    /// the stars it needs while the collected stars are fewer, and a click that selects it.
    /// </summary>
    void OnEnable()
    {
        DiscoGameController controller = DiscoGameController.Instance;
        foreach (var song in SingletonMonoBehaviour<SongsDatabase>.Instance.songsList)
        {
            SongButton entry = Instantiate(songButton, transform);
            entry.name = entry.songName.text = song["name"];
            entry.index = int.Parse(song["index"]);
            entry.starsRequired = int.Parse(song["starsRequired"]);
            entry.starsReached = PlayerPrefs.GetInt(controller.levelDiff + entry.index);
            entry.starIcon1.enabled = entry.starsReached >= 1;
            entry.starIcon2.enabled = entry.starsReached >= 2;
            entry.starIcon3.enabled = entry.starsReached >= 3;
            entry.starsCountLabel.text = entry.starsRequired.ToString();
            entry.songIconLockUnlock.gameObject.SetActive(PlayerPrefs.GetInt("starsColected") < entry.starsRequired);
            entry.button.onClick.AddListener(() => controller.SongSelected(entry.index));
        }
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
        gameObject.transform.localPosition = new Vector3(-1, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
    }
}
