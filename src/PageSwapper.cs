/*
 * Pages through toggles by index. Start switches on firstActive, and Next or Previous move one
 * page, clamped to the ends.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PageSwapper : MonoBehaviour {

	public Toggle[] toggles;
	public int firstActive = 0;
	private int currentIndex;

	public int CurrentPage {
		get {
			// Pages are 1-based, so index 0 is page 1.
			return currentIndex + 1;
		}
	}
	public int PageCount {
		get {
			return toggles.Length;
		}
	}

	void Start ()
	{
		Activate(Clamp (firstActive, 0, PageCount - 1));
	}

	public void Next(){
		// With 3 toggles on index 2, the index goes to 3 and is clamped back to 2, so Next stays
		// on the last page.
		Activate (Clamp (++currentIndex, 0, PageCount - 1));
	}
	public void Previous(){
		Activate (Clamp (--currentIndex, 0, PageCount - 1));
	}
	public bool OnFirstPage(){
		return CurrentPage == 1;
	}
	public bool OnLastPage(){
		return CurrentPage == PageCount;
	}



	void Activate (int index)
	{
		Activate (toggles [index]);
		currentIndex = index;
	}
	void Activate (Toggle toggle)
	{
		if (toggle.isOn)
			return;	
		
		toggle.Select ();
		toggle.isOn = true;
		toggle.onValueChanged.Invoke (toggle.isOn);
	}

	int Clamp(int value, int min, int max) {
		if (value < min)
			return min;
		if (value > max)
			return max;
		
		return value;
	}

}
