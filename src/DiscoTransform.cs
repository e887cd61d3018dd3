/*
 * Converts a notes XML asset into the layout that DiscoSongNotesDatabase reads. Each child of the
 * root's NotesData element, with type, duration, runway and time sub-elements, becomes a Note
 * element under a Chapters root that carries those values as attributes. It runs once at start and
 * writes the result to a file.
 */
using System;
using System.Xml.Linq;
using UnityEngine;

public class DiscoTransform : MonoBehaviour {

    public TextAsset notesAssetXml;

	// Use this for initialization
	void Start () {

        Load();

	}

    public void Load()
    {
        if (!notesAssetXml)
        {
            return;
        }
        try
        {

            XDocument xmlDocument = XDocument.Parse(notesAssetXml.text);
            XElement xmlRoot = xmlDocument.Root.Element("NotesData");

            XDocument transformDoc = new XDocument();

            XElement chaptersElement = new XElement("Chapters");

            transformDoc.Add(chaptersElement);

            foreach (XElement xmlNode in xmlRoot.Elements())
            {
                XElement noteElement = new XElement("Note");

                XElement typeElement = xmlNode.Element("type");
                XAttribute typeAttribute = new XAttribute("type", typeElement.Value);

                XElement durationElement = xmlNode.Element("duration");
                XAttribute durationAttribute = new XAttribute("duration", durationElement.Value);

                XElement runwayElement = xmlNode.Element("runway");
                XAttribute runwayAttribute = new XAttribute("runway", runwayElement.Value);

                XElement timeElement = xmlNode.Element("time");
                // Two zeros are appended because the loader cuts the last two characters off each
                // time; for example, "12,5" is written as "12,500".
                XAttribute timeAttribute = new XAttribute("time", (timeElement.Value + "00"));

                noteElement.Add(typeAttribute, durationAttribute, runwayAttribute, timeAttribute);

                chaptersElement.Add(noteElement);
            }
            // A relative path resolves against the process working directory.
            transformDoc.Save("gosho");

        }
        catch (Exception e)
        {
            Debug.Log(e, this);
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
