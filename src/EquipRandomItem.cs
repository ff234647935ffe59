/*
 * On click, equips a random item from the first database list with random quality and level; the
 * list index becomes the item ID.
 */
using UnityEngine;

/// <summary>
/// Simple click to equip a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;
		int qualityLevels = 12;
		int index = Random.Range(0, items.Count);
		InvBaseItem bi = items[index];
		var it = new InvGameItem(index, bi);
		it.quality = (InvGameItem.Quality)Random.Range(0, qualityLevels);
		it.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
		equipment.Equip(it);
	}
}
