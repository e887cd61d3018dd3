/*
 * Holds one song entry's UI references, its index and its star counts, which DiscoSongContentPanel
 * fills in when it builds the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class SongButton : MonoBehaviour {

    public Button button;
    public Text songName;
    public Image songIconLockUnlock;
    public Image starIcon1;
    public Image starIcon2;
    public Image starIcon3;
    public Image starIconEmpty1;
    public Image starIconEmpty2;
    public Image sterIconEmpty3;
    public Text starsCountLabel;
    public int index;
    public int starsReached;
    public int starsRequired;
}
