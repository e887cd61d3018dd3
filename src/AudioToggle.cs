/*
 * Keeps one AudioMixer parameter either muted or at its starting level to match a UI Toggle, and
 * remembers the choice for each scene. Start reads the starting level, then restores the saved
 * choice into both the toggle and the mixer. OnDestroy saves whatever the mixer currently holds.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class AudioToggle : MonoBehaviour
{
	public AudioMixer audioMixer;

	public string audioParamName;

	const float muteVolume = -80f;

	float defaultVolume;

	Toggle toggle;

	// Use this for initialization
	void Start () 
	{
		// The mixer's own value, cleared of what an earlier scene left set, is taken as the unmuted volume.
		audioMixer.ClearFloat(audioParamName);
		audioMixer.GetFloat(audioParamName, out defaultVolume);

		toggle = GetComponent<Toggle>();

		toggle.onValueChanged.RemoveListener(ChangeState);
		toggle.onValueChanged.AddListener(ChangeState);

		// The key joins the scene name and the parameter name, e.g. "Level1_Music", so each scene
		// keeps its own state; with nothing saved, the sound starts on.
		bool state = PlayerPrefsProxy.GetBool(string.Format("{0}_{1}", Application.loadedLevelName, audioParamName), true);
		toggle.isOn = state;

		ChangeState(state);
	}

	public void ChangeState(bool on)
	{
		if (on)
		{
			audioMixer.SetFloat(audioParamName, defaultVolume);
		}
		else
		{
			audioMixer.SetFloat(audioParamName, muteVolume);
		}
	}

	public bool IsOn()
	{
		float value;
		audioMixer.GetFloat(audioParamName, out value);
		return (value > muteVolume);
	}

	public void SaveState()
	{
		PlayerPrefsProxy.SetBool(string.Format("{0}_{1}", Application.loadedLevelName, audioParamName), IsOn());
		PlayerPrefs.Save();
	}

	void OnDestroy()
	{
		SaveState();
	}
}
