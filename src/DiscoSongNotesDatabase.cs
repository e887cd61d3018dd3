/*
 * Builds the note list for the current song from an XML resource. Each child of the Chapters root
 * becomes a dictionary of its type, duration, runway and time strings, plus a 1-based note index.
 * Notes timed at or before the controller's start offset are dropped, though they still advance
 * the index. Each Load clears the list first.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;
using System;

public class DiscoSongNotesDatabase : SingletonMonoBehaviour<DiscoSongNotesDatabase>
{
    public List< Dictionary<string, string >> notesList = new List< Dictionary<string, string>> ();
    public TextAsset notesAssetXml;
    public DiscoGameController controller;
    /// <summary>
    /// Position of the note in the file, counted from 1, including notes that are later filtered
    /// out.
    /// </summary>
    private int counter = 0;
    
	void Start ()
    {
	
	}

    public void Load(string songToLoad)
    {
        if (!controller)
        {
            controller = SingletonMonoBehaviour<DiscoGameController>.Instance;
        }
        
        counter = 0;
        notesList.Clear();
        notesAssetXml = new TextAsset();
        // The resource path is the difficulty and the song index joined after Notes/ with no
        // separator; if no such resource exists, the list is left empty.
        notesAssetXml = (TextAsset) Resources.Load("Notes/" + controller.levelDiff + controller.songIndex, typeof(TextAsset));
        if (!notesAssetXml)
        {
            return;
        }

        try
        {
            XDocument xmlDocument = XDocument.Parse(notesAssetXml.text);
            XElement xmlRoot = xmlDocument.Element("Chapters");
            foreach (XElement xmlNode in xmlRoot.Elements())
            {
                counter = counter + 1;
                Dictionary<string, string> notesDictionary = new Dictionary<string, string>();
                XAttribute xmlTypeElement = xmlNode.Attribute("type");
                String xmlNodeValueType = xmlTypeElement.Value;
                XAttribute xmlDurationElement = xmlNode.Attribute("duration");
                String xmlNodeValueDuration = xmlDurationElement.Value;
                XAttribute xmlRunawayElement = xmlNode.Attribute("runway");
                String xmlNodeValueRunway = xmlRunawayElement.Value;
                XAttribute xmlTimeElement = xmlNode.Attribute("time");
                String xmlNodeValueTime = xmlTimeElement.Value;
                // Times carry two extra trailing characters, as DiscoTransform writes them:
                // "12,500" becomes "12.500" here and "12.5" after the cut.
                xmlNodeValueTime = xmlNodeValueTime.Replace(',', '.');
                xmlNodeValueTime = xmlNodeValueTime.Substring(0, (xmlNodeValueTime.Length - 2));

                notesDictionary.Add("type", xmlNodeValueType);
                notesDictionary.Add("duration", xmlNodeValueDuration);
                notesDictionary.Add("runway", xmlNodeValueRunway);
                notesDictionary.Add("time", xmlNodeValueTime);
                notesDictionary.Add("noteIndex", counter.ToString());
                if (float.Parse(xmlNodeValueTime, CultureInfo.InvariantCulture) > controller.timeOffsetForStartNotes)
                {
                    notesList.Add(notesDictionary);
                }
            }

        }
        catch (Exception e)
        {
            // A missing attribute or an unparsable time stops the loop, and the notes added before
            // it stay in the list.
            Debug.LogError(e, this);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

}
