/*
 * An ItemTab maps item ids to ItemStacks, and each stack counts copies of one item up to a cap.
 * Adding a known id raises that stack's count; a new id starts a stack with cap 5 and count 1.
 * Removing lowers the count and drops the stack at zero.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ItemStack
{
	public int count;
	public ItemDTO item;
	private int maxCount;
	public ItemStack(int argMaxCount, int argCount, ItemDTO argItem)
	{
		maxCount = argMaxCount;
		count = argCount;
		item = argItem;
	}

	public int MaxCount
	{
		get { return maxCount;}
		private set{ maxCount = value;}
	}

	public bool AddItem()
	{
		if(count == maxCount)
		{
			return false;
		}
		count++;
		return true;
	}

	public int RemoveItem()
	{
		if(count==0)
		{
			return 0;
		}
		// Returns the count left, so removing from a stack of 1 returns 0.
		return --count;
	}

	public override string ToString ()
	{
		return string.Format ("[ItemStack: Max. Count = {0}; Current Count = {1}; {2}]", maxCount,count, item.ToString());
	}
}

[System.Serializable]
public class ItemTab
{
	private Dictionary<int, ItemStack> stacks;

	public ItemTab()
	{
		stacks = new Dictionary<int, ItemStack>();
	}
	public ItemTab(ItemDTO item)
	{
		stacks = new Dictionary<int, ItemStack>(1);
		stacks.Add(item.id, new ItemStack(5,1,item));
	}
	public ItemTab( IEnumerable<ItemDTO> items)
	{
		stacks = new Dictionary<int, ItemStack>();

		// Duplicates in the sequence go into one stack. Copies past the cap of 5 are dropped,
		// because the false result is ignored.
		foreach(ItemDTO item in items)
		{
			AddItem(item);
		}
	}

	public IEnumerable<ItemStack> GetStacks()
	{
		return new List<ItemStack>(stacks.Values);
	}
	
	public ItemDTO GetItem(int id)
	{
		if(Contains(id))
		{
			return stacks[id].item;
		}
		return null;
	}

	public bool AddItem(ItemDTO item)
	{
		if(Contains(item.id))
		{
			return stacks[item.id].AddItem();
		}
		else
		{
			ItemStack newStack = new ItemStack(5, 1, item);
			stacks.Add(item.id, newStack);
			return true;
		}
	}

	public int RemoveItem(int id)
	{
		if(stacks.ContainsKey(id))
		{
			int leftCount = stacks[id].RemoveItem();
			if(leftCount==0) stacks.Remove(id);
		}
		// Returns the number of stacks, not of items. An unknown id is ignored.
		return stacks.Count;
	}

	public bool Contains(int id)
	{
		return stacks.ContainsKey(id);
	}

	public int Count()
	{
		return stacks.Count;
	}
	
	public override string ToString()
	{
		string output = "[ItemStash: ";
		foreach(KeyValuePair<int,ItemStack> pair in stacks)
		{
			output += '\n' + pair.Value.ToString();
		}
		output +=']';
		return output;
	}
}
