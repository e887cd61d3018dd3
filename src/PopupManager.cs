using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Keeps a stack of dialogs: hiding one re-shows the one it covered, and keyboard or controller
/// selection moves back with it.
/// </summary>
public class PopupManager : MonoBehaviour {

    private static PopupManager instance = null;

    public Canvas mainCanvas = null;

    public GameObject initiallyOpen =  null;

    public GameObject messagePopupPrefab = null;

    private List<Popup> popups = new List<Popup>();
    private GameObject previouslySelected = null;

    // Singleton instance

    public static PopupManager Instance {
        get {
            // The Unity bool check is also false for a destroyed instance, so a new lookup runs.
            // FindObjectOfType skips inactive objects, so this can still return null.
            if (!instance) {
                instance = FindObjectOfType<PopupManager> ();

                if (!instance) {
                    Debug.LogWarning ("There is not GameObject with PopupManager component attached!");
                }
            }

            return instance;
        }
    }

    private void OnEnable() {
        // Runs on every enable, not only the first. This object is shown but never added to the
        // popups list.
        SetPopupActive(initiallyOpen);
    }

    // Open popup and instance it before

    public void Create(GameObject popup) {
        // The copy is flagged destructible, so closing it with destroy removes the GameObject.
        GameObject newPopupGO = Instantiate(popup);

        OpenPopup(newPopupGO, true);
    }

    // Open popup

    public void Open(GameObject popup) {
        // Not destructible: Destroy only hides it, so the same object can be opened again later.
        OpenPopup(popup, false);
    }

    // Close current popup

    public void CloseCurrent(bool destroy) {
        Popup lastActivePopup = LastActive();

        if(lastActivePopup == null) {
            return;
        }

        // Selection goes back before the popup is hidden or removed.
        SetSelected(previouslySelected);

        if(destroy) {
            lastActivePopup.Destroy(true);
            popups.Remove(lastActivePopup);
        }
        else {
            // The entry stays in the list, so a later Open of the same object reuses it.
            lastActivePopup.Hide(true);
        }
    }

    // Clear all popup objects

    public void ClearPopups() {
        foreach(Popup popup in popups) {
            // Passing false stops each teardown from re-showing the popup it covered.
            popup.Destroy(false);
        }

        previouslySelected = null;

        popups.Clear();
    }

    // Are any popups active?

    public bool IsAnyPopupActive() {
        return LastActive() != null;
    }

    // Show message popup with specified text

    public void MessagePopup(string message, UnityAction okCallback) {
        GameObject messagePopup = Instantiate(messagePopupPrefab);
        // Kept hidden until OpenPopup shows it.
        messagePopup.SetActive(false);
        // False keeps the prefab's local layout instead of its world position.
        messagePopup.transform.SetParent(mainCanvas.transform, false);

        MessagePopup mp = messagePopup.GetComponent<MessagePopup>();
        // Clears runtime listeners only. Listeners set in the Inspector stay.
        mp.OnClickEvent.RemoveAllListeners();
        if(okCallback != null) {
            mp.OnClickEvent.AddListener(okCallback);
        }
        // Added after okCallback, so the callback runs before the dialog closes.
        mp.OnClickEvent.AddListener(() => CloseCurrent(true));
        mp.Message = message;

        OpenPopup(messagePopup, true);
    }

    private void OpenPopup(GameObject popup, bool instantiated) {
        if(popup == null) {
            return;
        }

        Popup lastActivePopup = LastActive();
        // Opening the popup that is already on top does nothing, so it is never listed twice.
        if(lastActivePopup != null && lastActivePopup.PopupGO == popup) {
            return;
        }

        // Equality uses the instance ID, so this probe finds any existing entry for the same
        // GameObject.
        Popup newPopup = new Popup(popup, lastActivePopup, instantiated);

        // Remember currently selected object (we want to revert to it after popup close)
        GameObject currendlySelected = EventSystem.current.currentSelectedGameObject;
        SetSelected(previouslySelected);
        // Read before SetSelected overwrites the EventSystem's current selection.
        previouslySelected = currendlySelected;

        Popup p = null;
        if (popups.Contains(newPopup)) {
            p = popups[popups.IndexOf(newPopup)];
        }

        // New, not already created popup is being opened (not previouslly opened open)
        if (p == null) {
            // Add it to the Main canvas (if it does not belong to another canvas)
            if (newPopup.PopupGO.GetComponentInParent(typeof(Canvas)) == null) {
                newPopup.PopupGO.transform.SetParent(mainCanvas.transform, false);
            }

            popups.Add(newPopup);

            // Let's sort all popups to bring newly opened on top of the list
            popups.Sort();
        }
        // Otherwise existing popup is being reopened
        else {
            // A reopened entry keeps the previous popup it had when first opened.
            newPopup = p;
        }

        // Show actual popup and make it the last in the hierarchy so that it is displayed in front of the others
        newPopup.Show(true);

        SetSelected(newPopup.PopupGO);
    }

    private Popup LastActive() {
        // No popups at all
        if(popups.Count == 0) {
            return null;
        }

        // We already know that topmost popup is the last active one
        Popup p = popups[0];
        if(p.IsActive) {
            return p;
        }

        // Let's sort all of our popups and find the active ones
        popups.Sort();
        // After sorting, an inactive first entry means nothing is shown.
        p = popups[0];

        return p.IsActive ? p : null;
    }

    private void SetPopupActive(GameObject popup) {
        if(popup == null) {
            return;
        }

        popup.SetActive(true);
        popup.transform.SetAsLastSibling();
    }

    private void SetSelected(GameObject go) {
        // Only the standalone module gets an explicit selection. Any other module is left with
        // nothing selected.
        StandaloneInputModule activeInputModule = EventSystem.current.currentInputModule as StandaloneInputModule;

        // Select object (if using standalone input module)
        if (activeInputModule != null) {
            EventSystem.current.SetSelectedGameObject(go);
        }
        // Remove (deselect) selection otherwise
        else {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    private static GameObject FindFirstEnabledSelectable(GameObject gameObject)
    {
        GameObject go = null;
        var selectables = gameObject.GetComponentsInChildren<Selectable>(true);
        foreach (var selectable in selectables) {
            if (selectable.IsActive() && selectable.IsInteractable()) {
                go = selectable.gameObject;
                break;
            }
        }
        return go;
    }

    // Helper class for proper (and predictable) popup stack management

    private class Popup: IComparable<Popup>, IEquatable<Popup> {

        private int id;
        private GameObject popup;
        private Popup previousPopup;
        private bool isActive;
        private bool isDestructible;
        /// <summary>
        /// Real time is not affected by timeScale, so popups opened while paused still sort by
        /// opening order.
        /// </summary>
        private float timeCreated;

        public Popup(GameObject current, Popup previous, bool destructible) {
            popup = current;
            previousPopup = previous;
            id = current.GetInstanceID();
            timeCreated = Time.realtimeSinceStartup;
            isActive = false;
            isDestructible = destructible;
        }

        public int Id {
            get {
                return id;
            }
        }
        public GameObject PopupGO {
            get {
                return popup;
            }
        }
        public Popup PreviousPopup {
            get {
                return previousPopup;
            }

            set {
                previousPopup = value;
            }
        }
        public bool IsActive {
            get {
                return isActive;
            }
        }
        public bool IsDestructible {
            get {
                return isDestructible;
            }
        }

        public void Show(bool hidePrevious) {
            if (isActive) {
                return;
            }

            // Hide previous popup if the flag is set
            if (hidePrevious && previousPopup != null) {
                // Passing false stops the hide from cascading further down the stack.
                previousPopup.Hide(false);
            }

            // Show itself and make it the last in the hierarchy
            popup.SetActive(true);
            popup.transform.SetAsLastSibling();

            isActive = true;
        }

        public void Hide(bool showPrevious) {
            if (!isActive) {
                return;
            }

            popup.SetActive(false);

            // Show previous popup if the flag is set
            if (showPrevious && previousPopup != null) {
                // The previous popup's Show(true) hides its own predecessor in turn.
                previousPopup.Show(true);
            }

            isActive = false;
        }

        public void Destroy(bool showPrevious) {
            Hide(showPrevious);
            if (isDestructible) {
                UnityEngine.Object.Destroy(popup);
            }
            // Breaks the link so a destroyed entry cannot re-show anything.
            previousPopup = null;
        }

        public int CompareTo(Popup b) {
            if (b == null) {
                return -1;
            }

            // Active sorts before inactive: for an active this and inactive b,
            // false.CompareTo(true) is -1.
            int activeCompare = b.IsActive.CompareTo(isActive);
            if (activeCompare != 0) {
                return activeCompare;
            }

            // Later timeCreated sorts first, so index 0 is the newest popup.
            return b.timeCreated.CompareTo(timeCreated);
        }

        public override string ToString ()
        {
            return string.Format ("[Popup: Id={0}, PopupGO={1}, PreviousPopup={2}, IsActive={3}]", Id, PopupGO, PreviousPopup, IsActive);
        }

        public override bool Equals (object obj)
        {
            Popup objPopup = obj as Popup;
            if(objPopup == null) {
                return false;
            }

            return id.Equals(objPopup.Id);
        }

        public override int GetHashCode()
        {
            return id.GetHashCode();
        }

        public bool Equals(Popup other)
        {
            if (other == null) {
                return false;
            }

            return id.Equals(other.Id);
        }

        public static bool operator == (Popup a, Popup b) {
            if (object.ReferenceEquals(a, b)) {
                return true;
            }

            // The object casts avoid calling this operator again, which would recurse.
            if (((object)a == null) || ((object)b == null)) {
                return false;
            }

            return a.Id == b.Id;
        }

        public static bool operator != (Popup a, Popup b) {
            return !(a == b);
        }
    }
}
