/*
 * When the sibling Toggle is on, equips this item's data on the IEquipHandler found on the given
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class EquipableItemToggle : MonoBehaviour {

	public EquipableItemData itemData;
	private Toggle toggle;

	void Awake()
	{
		toggle = GetComponent<Toggle>();
	}

	public void NotifyEquipHandler(GameObject go)
	{
		// The toggle is cached in Awake, so earlier calls do nothing.
		if (toggle == null || !toggle.isOn)
			return;
		
		IEquipHandler handler = go.GetComponent(typeof(IEquipHandler)) as IEquipHandler;
		if (handler == null)
			return;

		handler.Equip(itemData.GetItem());
	}

}
