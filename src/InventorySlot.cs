/*
 * Shows one item stack as its item's icon and count.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventorySlot : MonoBehaviour {

	public Image icon;
	public Text count;

	public void Setup(ItemStack itemStack)
	{
		icon.sprite = itemStack.item.Icon;
		count.text = itemStack.count.ToString();
	}



}
