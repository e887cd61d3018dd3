/*
 * Parses the songs XML into one string dictionary per song, holding its name, index and required
 * stars, for the difficulty element named by the argument.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using System;

public class SongsDatabase : SingletonMonoBehaviour<SongsDatabase> 
{
    public List< Dictionary<string, string >> songsList = new List< Dictionary<string, string>> ();
    public TextAsset songsAssetXml;
    
	/// <summary>
	/// songsList is cleared first, so it holds the songs of levelDiff only.
	/// </summary>
	public void Load(string levelDiff)
    {
        songsList.Clear();
        try
        {
            XDocument xmlDocument = XDocument.Parse(songsAssetXml.text);
            // A missing difficulty element leaves xmlRoot null, so the loop throws, the error is
            // logged and the list stays empty.
            XElement xmlRoot = xmlDocument.Root.Element(levelDiff);

            foreach (XElement xmlNode in xmlRoot.Elements())
            {
                Dictionary<string, string> songsDictionary = new Dictionary<string, string>();
                // A song that lacks any of the three children also throws, which keeps only the
                // songs read before it; the panel later parses index and starsRequired as
                // integers.
                XElement xmlNameElement = xmlNode.Element("name");
                String xmlNodeValueName = xmlNameElement.Value;
                XElement xmlIndexElement = xmlNode.Element("index");
                String xmlNodeValueIndex = xmlIndexElement.Value;
                XElement xmlStarsElement = xmlNode.Element("starsRequired");
                String xmlNodeValueStarsRequired = xmlStarsElement.Value;
                songsDictionary.Add("name", xmlNodeValueName);
                songsDictionary.Add("index", xmlNodeValueIndex);
                songsDictionary.Add("starsRequired", xmlNodeValueStarsRequired);
                songsList.Add(songsDictionary);
            }

        }
        catch (Exception e)
        {
            Debug.Log(e, this);
        }
    }
}
