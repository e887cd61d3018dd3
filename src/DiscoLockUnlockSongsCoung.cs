using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Xml.Linq;
using System;

/// <summary>
/// Counts how many songs of one difficulty are unlocked by the stars saved in PlayerPrefs.
/// </summary>
public class DiscoLockUnlockSongsCoung : MonoBehaviour {

	public Text songsUnlockedText;

	public string levelDifficulty;

	int allSongsCount;
	int unlockedSongsCount;
	int starsColected;

	public TextAsset songsAssetXml;

	void OnEnable ()
	{
		// Counters reset on every enable because Load only adds to them.
		allSongsCount = 0;
		unlockedSongsCount = 0;

		starsColected = PlayerPrefs.GetInt("starsColected");
		Load(levelDifficulty);
		songsUnlockedText.text = string.Format("{0}", unlockedSongsCount) + "/" + string.Format("{0}", allSongsCount) + "\nTRACKS";

	}
	
	public void Load (string levelDiff) 
	{
		try 
		{
			XDocument doc = XDocument.Parse(songsAssetXml.text);
			
			// Songs are the children of the element named after the difficulty; a missing element
			// or a bad starsRequired value throws and is only logged, keeping the counts reached
			// so far.
			var query = from c in doc.Root.Element(levelDiff).Elements() select c;

			foreach(XElement el in query)
			{
				allSongsCount ++;
				
				XElement starsRequired = el.Element("starsRequired");
				string starsRequiredString = starsRequired.Value;
				int starsRequiredInt = Int32.Parse (starsRequiredString);

				// A song is unlocked when the saved stars reach its requirement, e.g. 5 stars
				// unlock songs needing 0 to 5. The flag is saved for the song list's Play button.
				if (starsColected >= starsRequiredInt)
				{
					unlockedSongsCount++;
					PlayerPrefs.SetInt(levelDiff + el.Element("index").Value + "isUnlocked", 1);
				}

			}
		} 
		catch(Exception e) 
		{
			Debug.Log(e, this);
		}
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
