/*
 * Sets up the inventory tab buttons for an inventory state. A static table maps each state to its
 * allowed item types, and each tab's Setup decides from that set whether it takes part. Tabs that
 * take part call the supplied action with their type when switched on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class InventoryTabPanel : MonoBehaviour {

	public InventoryTabButton[] tabToggles;
	private static Dictionary<InventoryManager.INVENTORY_STATE, HashSet<ITEM_TYPE>> 
		stateToType = new Dictionary<InventoryManager.INVENTORY_STATE, HashSet<ITEM_TYPE>>
	{
		{ InventoryManager.INVENTORY_STATE.InGame, new HashSet<ITEM_TYPE>() { ITEM_TYPE.Basic, ITEM_TYPE.Consumable, ITEM_TYPE.Equipable } },
		{ InventoryManager.INVENTORY_STATE.Shop, new HashSet<ITEM_TYPE>() { ITEM_TYPE.Consumable} },
		{ InventoryManager.INVENTORY_STATE.Equip, new HashSet<ITEM_TYPE>() { ITEM_TYPE.Equipable } },
	};

	public void Setup(InventoryManager.INVENTORY_STATE state, UnityAction<ITEM_TYPE> tabAction)
	{
		bool activeSet = false;

		for(int i = 0; i < tabToggles.Length; i++)
		{
			InventoryTabButton tab = tabToggles[i];
			if (!tab.Setup(stateToType[state]))
				continue;

			Toggle btn = tab.BtnToggle;
			ITEM_TYPE type = tab.type;
			// Clearing runtime listeners first stops repeated Setup calls from stacking callbacks.
			btn.onValueChanged.RemoveAllListeners();
			btn.onValueChanged.AddListener(a =>
			{
				if (btn.isOn) tabAction(type);
			});

			// The first tab that takes part reports its type at once, so content shows without a
			// click.
			if (!activeSet)
			{
				activeSet = true;
				tabAction(type);
			}
		}
	}
}
