// Stand-in for the NGUI widget kit: what the game's scripts call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UISprite : MonoBehaviour { public string spriteName; }
public class UITexture : MonoBehaviour { public Texture mainTexture; }
public class UILabel : MonoBehaviour { public string text; }

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new();
	void OnClick () => EventDelegate.Execute(onClick);
}

public class UIGrid : MonoBehaviour
{
	public void AddChild (Transform child) => child.parent = transform;

	/// <summary>
	/// This stub always lays children out in rows of six, 100 units apart, ignoring NGUI's cell
	/// size and items-per-line settings.
	/// </summary>
	public void Reposition ()
	{
		for (int i = 0; i < transform.children.Count; i++)
			transform.children[i].localPosition = new Vector3(i % 6 * 100, -(i / 6) * 100, 0);
	}
}

public class EventDelegate
{
	public class Parameter { public object value; }
	public Parameter[] parameters;
	readonly MonoBehaviour target;
	readonly MethodInfo method;

	public EventDelegate (MonoBehaviour target, string methodName)
	{
		this.target = target;
		method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		parameters = System.Array.ConvertAll(method.GetParameters(), p => new Parameter());
	}

	public void Execute () => method.Invoke(target, System.Array.ConvertAll(parameters, p => p.value));
	public static void Set (List<EventDelegate> list, EventDelegate del) { list.Clear(); list.Add(del); }
	public static void Execute (List<EventDelegate> list) { foreach (var del in list.ToArray()) del.Execute(); }
}

public static class NGUITools
{
	public static GameObject AddChild (GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
		go.transform.parent = parent.transform;
		return go;
	}

	public static int RandomRange (int min, int max) => Random.Range(min, max + 1);
}

public class TweenPosition : MonoBehaviour
{
	public List<EventDelegate> onFinished = new();
	float factor;

	public void PlayForward () => (factor, enabled) = (0, true);

	/// <summary>
	/// This stub never moves the transform: it counts one second and then runs onFinished, where
	/// NGUI moves position over the tween's duration.
	/// </summary>
	void Update ()
	{
		if ((factor += Time.deltaTime) < 1) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}
}

public class InvBaseItem
{
	public enum Slot { None, Weapon, Head }
	public int id, minItemLevel, maxItemLevel;
	public string name;
	public Slot slot;
	public GameObject attachment;
}

public class InvGameItem (int id, InvBaseItem baseItem)
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }
	public int id = id, itemLevel;
	public Quality quality;
	public InvBaseItem baseItem = baseItem;
}

public class InvDatabase : MonoBehaviour
{
	public static List<InvDatabase> list = new();
	public List<InvBaseItem> items = new();
	void Awake () => list.Add(this);
	void OnDestroy () => list.Remove(this);
	public static InvBaseItem FindByID (int id) => list.SelectMany(db => db.items).FirstOrDefault(item => item.id == id);
}

public class InvEquipment : MonoBehaviour
{
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> items = new();
	public InvGameItem Equip (InvGameItem item) => Replace(item.baseItem.slot, item);
	public InvGameItem GetItem (InvBaseItem.Slot slot) => items.GetValueOrDefault(slot);

	public InvGameItem Replace (InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem.slot != slot) return item;
		var old = GetItem(slot);
		items[slot] = item;
		foreach (var point in GetComponentsInChildren<InvAttachmentPoint>())
			if (point.slot == slot) point.Attach(item?.baseItem.attachment);
		return old;
	}
}

public class UIItemStorage : MonoBehaviour
{
	public List<InvGameItem> items = new();
	public InvGameItem GetItem (int slot) => items.ElementAtOrDefault(slot);

	public InvGameItem Replace (int slot, InvGameItem item)
	{
		(items[slot], item) = (item, items[slot]);
		return item;
	}
}

public abstract class UIItemSlot : MonoBehaviour
{
	public static InvGameItem held;
	public UILabel label;
	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace (InvGameItem item);
	protected void OnClick () => held = Replace(held);
	protected void Update () => label.text = observedItem?.baseItem.name ?? "";
}
