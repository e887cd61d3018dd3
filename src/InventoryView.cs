/*
 * Drives the inventory window. Start finds the child tab and slot panels, sets up the tabs with
 * ChangeTab as the callback and slides the window in from the bottom. ChangeTab fills the slots
 * with a copy of the stacks of one type, or clears them when there are none. Close slides the
 * window out and destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class InventoryView : MonoBehaviour {

	private InventoryTabPanel inventoryTabPanel;
	private InventorySlotPanel inventorySlotPanel;
	private InventoryManager inventoryManager;
	public Text labelText;

	// Use this for initialization
	void Start () {
		if (inventoryTabPanel == null)
			inventoryTabPanel = GetComponentInChildren(typeof(InventoryTabPanel)) as InventoryTabPanel;

		if (inventorySlotPanel == null)
			inventorySlotPanel = GetComponentInChildren(typeof(InventorySlotPanel)) as InventorySlotPanel;

		// This must be set before tab setup, because Setup calls ChangeTab straight away for the
		// first tab.
		inventoryManager = InventoryManager.Instance;

		inventoryTabPanel.Setup(inventoryManager.InventoryState, ChangeTab);
		Tweenings.MoveFromOutScreen(Camera.main, ((RectTransform)transform).rect.height, gameObject, Tweenings.POSITION.Bottom, false, 0.5f, iTween.EaseType.easeOutBack);
	}

	void OnEnable()
	{
		// Being last among its siblings draws this window above them.
		transform.SetAsLastSibling();
	}

	public void ChangeTab(ITEM_TYPE type)
	{
		IEnumerable<ItemStack> itemStacks = inventoryManager.GetItemsOfType(type);
		if (itemStacks == null){
			inventorySlotPanel.ClearSlots();
			return;
		}

		List<ItemStack> stacks = new List<ItemStack> (itemStacks);
		
		itemStacks = null;

		inventorySlotPanel.SetupSlots(stacks);
		
	}


	public void Close()
	{
		Vector3 destPos = Tweenings.CalculateDirectedPosition(null, ((RectTransform)transform).rect.height, gameObject, Tweenings.POSITION.Bottom, false);
		Debug.Log(destPos);

		Hashtable param = new Hashtable();
		param.Add("time", 0.5f);
		param.Add("position", destPos );
		param.Add("easeType", iTween.EaseType.easeInBack);
		// iTween finds ForceClose on this GameObject by name, so renaming that method stops the
		// destroy.
		param.Add("OnComplete", "ForceClose");
		param.Add("OnCompleteTarget", gameObject);
		iTween.MoveTo(gameObject, param);

	}

	private void ForceClose()
	{
		Destroy(gameObject);
	}

}
