using System;
using System.IO;
using System.Linq;
using UnityEngine;
using static InvBaseItem;

/// <summary>
/// The start: builds each scene's objects and plays the jobs.
/// </summary>
public static class Scenes {
	public static IntroControl intro;
	public static LevelScript level;
	public static InvEquipment hero;
	public static GameObject[] clickables;

	/// <summary>
	/// Runs before the first use of any Scenes member, so the builders are in Host.scenes before
	/// any Load or LoadLevel made from this class.
	/// </summary>
	static Scenes () {
		Host.scenes["IntroScene"] = Intro;
		Host.scenes["LevelScene"] = Level;
		Host.scenes["InventoryScene"] = Inventory;
	}

	/// <summary>
	/// A null parent leaves the object at the root. An inactive object, or one under an inactive
	/// parent, gets no frames and no clicks until it is activated.
	/// </summary>
	static GameObject Make (string name, bool active = true, GameObject parent = null) {
		var go = new GameObject(name);
		go.transform.parent = parent?.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Gives each component its own new object, so GetComponent on that object finds only this
	/// component and a Transform.
	/// </summary>
	static T Add<T> (string name, GameObject parent = null) where T : Component, new() => Make(name, true, parent).AddComponent<T>();

	/// <summary>
	/// EventDelegate looks up the method by name on the target's type when it is built, so the name
	/// must match a method of that type.
	/// </summary>
	static TweenPosition Tween (GameObject go, MonoBehaviour target, string method) {
		var tween = go.AddComponent<TweenPosition>();
		tween.onFinished.Add(new EventDelegate(target, method));
		return tween;
	}

	static void Intro () {
		intro = Add<IntroControl>("intro");
		(intro.water, intro.khoinho, intro.khoito) = (Add<UISprite>("water").gameObject, Add<UISprite>("khoinho").gameObject, Add<UISprite>("khoito").gameObject);
		(intro.hieuung, intro.otext, intro.nhanvat, intro.changeScene) = (Make("hieuung"), Add<UIScaleAnimation>("otext").gameObject, Make("nhanvat"), Make("changeScene", false));
		// Only text0 starts active; the other three are shown later.
		intro.textArray = Enumerable.Range(0, 4).Select(i => Make("text" + i, i == 0)).ToArray();
		intro.hieuungArray = Enumerable.Range(0, 8).Select(i => Make("effect" + i, false)).ToArray();
		// All three tweens on nhanvat start disabled, so none of them counts time until it is
		// enabled. GetComponents returns them in the order they were added here.
		Tween(intro.nhanvat, intro, "showLastText").enabled = false;
		Tween(intro.nhanvat, intro, "FloatNhanVat").enabled = false;
		intro.nhanvat.AddComponent<TweenPosition>().enabled = false;
		// This tween is enabled, but changeScene is inactive, so it only starts counting once that
		// object is activated.
		Tween(intro.changeScene, intro, "toLevelScene");
	}

	static void Level () {
		// GoolgeAdmob's Start shows the banner unless remove_ads is set.
		Add<GoolgeAdmob>("admob");
		level = Add<LevelScript>("level");
		level.gameObject.AddComponent<AudioSource>();
		(level.levelGrid, level.sectionBg, level.changeScene, level.showScene) = (Add<UIGrid>("grid"), Add<UITexture>("background"), Make("changeScene", false), Make("showScene"));
		// Named section1 to section4, which is the name that LevelScreen prints.
		level.bgList = Enumerable.Range(1, 4).Select(i => new Texture { name = "section" + i }).ToArray();
		// The template sits under an inactive parent, so it never updates and cannot be clicked
		// itself. Only its clones are used.
		var button = Add<UIButton>("button", Make("prefabs", false)).gameObject;
		// Host.Click reads the BoxCollider's enabled flag, so every clickable object needs one.
		button.AddComponent<BoxCollider>();
		Add<UILabel>("number", button);
		// LevelScreen finds the number and disable children by name. An active disable child
		// prints as an x after the label.
		Make("disable", true, button);
		level.levelButtonPrefabs = Enumerable.Repeat(button, 5).ToArray();
		Tween(level.changeScene, level, "changeSection");
		Tween(level.showScene, level, "disableShowScene");
	}

	static void Inventory () {
		var models = Make("models", false);
		// The database's Awake runs inside AddComponent and adds it to InvDatabase.list, which
		// FindByID searches.
		var items = Add<InvDatabase>("database").items;
		foreach (var (name, slot) in new[] { ("Sword", Slot.Weapon), ("Axe", Slot.Weapon), ("Helmet", Slot.Head) })
			items.Add(new InvBaseItem { id = items.Count + 1, name = name, slot = slot, minItemLevel = 2, maxItemLevel = 5, attachment = Make(name, true, models) });
		hero = Add<InvEquipment>("hero");
		// The hand is a child of hero, so InvEquipment.Replace finds it through
		// GetComponentsInChildren.
		Add<InvAttachmentPoint>("hand", hero.gameObject).slot = Slot.Weapon;
		// Id 7 matches none of the three items.
		hero.gameObject.AddComponent<EquipItems>().itemIDs = new[] { 1, 3, 7 };
		clickables = Enumerable.Range(0, 4).Select(i => Add<BoxCollider>("clickable" + i).gameObject).ToArray();
		clickables[0].AddComponent<EquipRandomItem>().equipment = hero;
		var storage = clickables[1].AddComponent<UIItemStorage>();
		// items[1] is the Axe, so the storage starts holding one Axe.
		storage.items.Add(new InvGameItem(2, items[1]));
		clickables[1].AddComponent<UIStorageSlot>().storage = storage;
		var (weapon, head) = (clickables[2].AddComponent<UIEquipmentSlot>(), clickables[3].AddComponent<UIEquipmentSlot>());
		(weapon.equipment, weapon.slot, head.equipment, head.slot) = (hero, Slot.Weapon, hero, Slot.Head);
		// Clickable0 has no item slot and is skipped. GetComponent<UIItemSlot> finds the storage
		// or equipment slot subclass. A label has to be set before any frame runs, because Update
		// writes to it.
		foreach (var go in clickables.Skip(1)) go.GetComponent<UIItemSlot>().label = Add<UILabel>("label", go);
	}

	static string Say (string line) {
		Console.WriteLine(line);
		return line;
	}

	/// <summary>
	/// 0.1 seconds is five frames of 0.02 seconds, which is enough for the new scene's Start calls
	/// and first updates.
	/// </summary>
	public static void Load (string scene) {
		Application.LoadLevel(scene);
		Host.Run(0.1f);
	}

	/// <summary>
	/// A fresh temporary folder means the file count covers only this check's downloads. The method
	/// waits up to 60 seconds for checkLevelOnlineTime to reach 1 with exactly the expected number
	/// of files. It then runs 2 more seconds so that any extra files also land. It returns the
	/// sorted paths, or null if the wait timed out.
	/// </summary>
	public static string[] CheckLevels (int downloads) {
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		LevelScript.checkLevelOnlineTime = 0;
		Application.LoadLevel("LevelScene");
		bool answered = Host.RunUntil(() => LevelScript.checkLevelOnlineTime == 1 && Directory.GetFiles(Application.persistentDataPath).Length == downloads, 60);
		Host.Run(2);
		return answered ? Directory.GetFiles(Application.persistentDataPath).Order().ToArray() : null;
	}

	/// <summary>
	/// A success prefix starts with a digit, as in "1.24s smoke, text 2", and a failure starts with
	/// "NOT SEEN", so the first character tells the two apart.
	/// </summary>
	static bool Step (string what, Func<bool> done) => Say((Host.RunUntil(done, 60) ? $"{Time.time:0.00}s " : "NOT SEEN: ") + what)[0] != 'N';

	public static bool PlayIntro () {
		Application.LoadLevel("IntroScene");
		// The non-short-circuit & runs and prints every step even after one has failed.
		return Step("smoke, text 2", () => intro.textArray[2].activeSelf && intro.khoito.GetComponent<UISprite>().spriteName != null)
			& Step("showLastText: text 3", () => intro.textArray[3].activeSelf)
			& Step("FloatNhanVat: effects, water n8", () => intro.water.GetComponent<UISprite>().spriteName == "n8" && !intro.hieuung.activeSelf)
			& Step("toLevelScene: intro played", () => Application.loadedLevelName == "LevelScene" && PlayerPrefs.GetInt(Constant.INTRO_SCENE_PLAYED) == 1);
	}

	/// <summary>
	/// Indexes the buttons in the grid's child order, so 0 is the first button.
	/// </summary>
	static Transform Button (int i) => level.levelGrid.GetComponentsInChildren<UIButton>()[i].transform;

	public static string LevelScreen () => Say($"{level.sectionBg.mainTexture.name}, BUY_SECTION_2 {PlayerPrefs.GetInt(Constant.BUY_SECTION_2)}, banner {GoolgeAdmob.bannerView.client.isShown}: "
		+ string.Join(" ", Enumerable.Range(0, 30).Select(Button).Select(b =>
			b.Find("number").GetComponent<UILabel>().text + (b.Find("disable").gameObject.activeSelf ? "x" : ""))));

	public static string Click (int button) {
		Host.Click(Button(button).gameObject);
		return Say($"click on {button + 1}: sound {level.GetComponent<AudioSource>().isPlaying}, level {GameScript.selectedLevel}, {Application.loadedLevelName}");
	}

	/// <summary>
	/// Rebuilding LevelScene replaces the level field with a new LevelScript. goToHome therefore
	/// runs on a fresh scene without any frames being played.
	/// </summary>
	public static string Navigate () {
		Load("LevelScene");
		string seen = $"showScene hidden {Host.RunUntil(() => !level.showScene.activeSelf, 2)}, ";
		level.backToSection();
		seen += Application.loadedLevelName;
		Application.LoadLevel("LevelScene");
		level.goToHome();
		return Say(seen + ", " + Application.loadedLevelName);
	}

	public static string NextSection () {
		level.nextSection();
		Host.Run(2);
		return Say($"nextSection: {LevelScript.getSectionID()}, {level.sectionBg.mainTexture?.name}");
	}

	/// <summary>
	/// GetComponentsInChildren on hero returns hero's own Transform first, then the hand's
	/// Transform. Skip(2) therefore leaves only the objects attached to the hand.
	/// </summary>
	public static string Equipped () => Say(string.Join(", ", new[] { hero.GetItem(Slot.Weapon), hero.GetItem(Slot.Head) }.Select(it => $"{it.baseItem.name} {it.quality} {it.itemLevel}"))
		+ "; hand: " + string.Join(", ", hero.GetComponentsInChildren<Transform>().Skip(2).Select(t => t.gameObject.name)));

	public static string SwapThroughSlots () {
		// Clicking the storage picks up the Axe. The head slot returns the Axe unchanged because
		// its slot does not match. The weapon slot then equips the Axe and hands back the Sword.
		foreach (int i in new[] { 1, 3, 2 }) Host.Click(clickables[i]);
		// Lets Update refresh the slot labels.
		Host.Run(0.1f);
		return Say(string.Join(", ", clickables.Skip(1).Select(go => go.GetComponent<UIItemSlot>().label.text)) + "; held " + UIItemSlot.held.baseItem.name);
	}

	static void Main () {
		// A save: levels 1-3 and 15 of section 1 played.
		foreach (int i in new[] { 0, 1, 2, 14 }) PlayerPrefs.SetInt("level1_" + i, 1);
		PlayIntro();
		Host.Run(0.1f);
		LevelScreen();
		// A check that timed out gives null, which is printed as "nothing".
		Say("update check: " + string.Join(", ", CheckLevels(3) ?? ["nothing"]));
		Click(5);
		NextSection();
		Click(0);
		Navigate();
		Load("InventoryScene");
		Equipped();
		// Clickable0 equips a random item on hero.
		Host.Click(clickables[0]);
		Equipped();
		SwapThroughSlots();
	}
}
