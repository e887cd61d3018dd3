/*
 * Holds the male and female tint lists in one shared instance, filled in the editor from an XML
 * asset or set by hand. Lookups pick a tint at random, by index or by name. A miss returns
 * Magenta, or a default tint when a random pick meets an empty list.
 */
using System;
using UnityEngine;
using System.Xml.Linq;
using System.Linq;

public class ColorDatabase : MonoBehaviour {

    public TextAsset colorDataXml;

    private static ColorDatabase instance;
    public static ColorDatabase Instance
    {
        get {
            return instance;
        }
    }

    [SerializeField]
    public TintColor[] maleColors;
    [SerializeField]
    public TintColor[] femaleColors;

    /// <summary>
    /// The first instance becomes the shared one; any later one destroys only this component and
    /// stops.
    /// </summary>
    void Awake()
    {
		if(instance)
		{
			Destroy (this);
			return;
		}
		instance = this;
        DontDestroyOnLoad(this);
    }

	public TintColor GetRandom(GENDER gender)
	{
		if(gender == GENDER.male)
		{
			// An empty list falls back to the default tint; any gender other than male uses the
			// female list.
			if(maleColors.Length==0) return TintColor.DefaultMaleTint;
			return maleColors[UnityEngine.Random.Range(0, maleColors.Length)];
		}
		else
		{
			if(femaleColors.Length==0) return TintColor.DefaultFemaleTint;
			return femaleColors[UnityEngine.Random.Range(0, femaleColors.Length)];
		}
	}

	/// <summary>
	/// A negative or too-large index returns Magenta. With three male tints, index 3 gives Magenta.
	/// </summary>
	public TintColor GetColor(int index, GENDER gender)
	{
		if(gender == GENDER.male)
		{
			if(index < 0 || index >= maleColors.Length) return TintColor.Magenta;
			return maleColors[index];
		}
		else
		{
			if(index < 0 || index >= femaleColors.Length) return TintColor.Magenta;
			return femaleColors[index];
		}
	}

	public TintColor GetColor(string name, GENDER gender)
	{
		if(gender == GENDER.male)
		{
			return FindByName(name, maleColors);
		}
		else
		{
			return FindByName(name, femaleColors);
		}
	}

	/// <summary>
	/// Returns the first exact name match, so when a name appears twice the later entry is never
	/// found.
	/// </summary>
	private TintColor FindByName(string name, TintColor[] array)
	{
		for(int i = 0; i < array.Length; i++)
		{
			if(array[i].name == name) return array[i];
		}
		return TintColor.Magenta;
	}

    public void LoadData()
    {
        if (colorDataXml == null) return;
		try
		{
			XDocument doc = XDocument.Parse(colorDataXml.text);
			// Check if this file has content
			if(!doc.Root.HasElements)return;
			// Get the numbers of TintColor
			int numOfMale 	 	= doc.Root.Elements("TintColor").Count(x => (GENDER)Enum.Parse(typeof(GENDER),x.Attribute("gender").Value)==GENDER.male);
			int numOfFemale  	= doc.Root.Elements("TintColor").Count(x => (GENDER)Enum.Parse(typeof(GENDER),x.Attribute("gender").Value)==GENDER.female);

			TintColor[] males = new TintColor[numOfMale];
			TintColor[] females = new TintColor[numOfFemale];

			int maleIndex = 0, femaleIndex=0;
			foreach(XElement element in doc.Root.Elements("TintColor"))
			{
				TintColor tempTint = new TintColor();

				string tintName = element.Attribute("name").Value;
				GENDER gender = (GENDER)Enum.Parse(typeof(GENDER),element.Attribute("gender").Value);

				tempTint.name 				= tintName;
				tempTint.mainColor 			= Utils.HexToColor(element.Element("Main").Value);
				tempTint.secondaryColor 	= Utils.HexToColor(element.Element("Secondary").Value);

				if(gender == GENDER.male)
				{
					males[maleIndex] = tempTint;
					maleIndex++;
				} 
				else
				{
					females[femaleIndex] = tempTint;
					femaleIndex++;
				}
			}

			maleColors = males;
			femaleColors = females;
		}
		catch(Exception e)
		{
			// A missing attribute or element, a gender that matches no enum name, or bad XML ends
			// here as a log entry. The lists are replaced only after the whole loop finishes, so
			// the old ones stay.
			Debug.LogError(e);
		}
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, which refills the
    /// lists from the XML.
    /// </summary>
    void Reset()
    {
        LoadData();
    }
}
