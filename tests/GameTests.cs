/*
 * Runs the Scenes helpers as xUnit facts and compares the summaries they return with expected
 * text. xUnit creates a new GameTests for each fact, so the constructor clears every preference
 * and sets checkLevelOnlineTime before each one. The update-check fact starts a local Python level
 * server and routes downloads through it.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

public class GameTests {
	public GameTests () {
		PlayerPrefs.DeleteAll();
		LevelScript.checkLevelOnlineTime = 6;
	}

	[Fact]
	public void IntroPlaysThroughToLevelScene () => Assert.True(Scenes.PlayIntro());

	[Fact]
	public void LevelScreenNumbersAndLocksButtonsAndHidesBanner () {
		PlayerPrefs.SetInt("level1_14", 1);
		Scenes.Load("LevelScene");
		// Buttons 1 and 15 are expected bare and every other button with an x, such as "2x".
		var buttons = Enumerable.Range(1, 30).Select(i => i is 1 or 15 ? $"{i}" : $"{i}x");
		Assert.Equal("section1, BUY_SECTION_2 1, banner False: " + string.Join(" ", buttons), Scenes.LevelScreen());
	}

	[Fact]
	public void ClickPlaysItsOwnLevelAndLockedTakesNone () {
		PlayerPrefs.SetInt("level1_2", 1);
		Scenes.Load("LevelScene");
		// Clicking the second button must leave LevelScene loaded.
		Assert.EndsWith("LevelScene", Scenes.Click(1));
		Assert.Equal("click on 3: sound True, level 2, PlayScene", Scenes.Click(2));
	}

	[Fact]
	public void NavigationLoadsScenesAndHidesShowScene () {
		Assert.Equal("showScene hidden True, SectionScene, MenuScene", Scenes.Navigate());
	}

	[Fact]
	public void NextSectionGoesToTheNextBoughtSectionOnly () {
		Scenes.Load("LevelScene");
		Assert.Equal("nextSection: 1, section1", Scenes.NextSection());
		PlayerPrefs.SetInt(Constant.BUY_SECTION_2, 1);
		Assert.Equal("nextSection: 2, section2", Scenes.NextSection());
		PlayerPrefs.SetInt(Constant.BUY_SECTION_4, 1);
		Assert.Equal("nextSection: 4, section4", Scenes.NextSection());
		Assert.Equal("nextSection: 4, section4", Scenes.NextSection());
	}

	[Fact]
	public void UpdateCheckDownloadsChangedLevelsOnly () {
		var server = Process.Start(new ProcessStartInfo("python3", "../../../../stubs/level_server.py 0") { RedirectStandardOutput = true });
		// The server's first output line ends with its port. The default proxy is set before WWW
		// creates its HttpClient, so the downloads pass through the server.
		var proxy = HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.StandardOutput.ReadLine().Split(' ')[^1]);
		var first = Scenes.CheckLevels(3);
		// Changes one stored level version before the next check.
		PlayerPrefs.SetString(Constant.LEVEL_VERSION + "1_1", "old");
		Application.LoadLevel("LevelScene");
		Host.Run(0);
		// downloads fail
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
		Host.Run(2);
		// Even with failing downloads the check must finish, giving an empty array rather than the
		// null of a timeout.
		Assert.Empty(Scenes.CheckLevels(0));
		HttpClient.DefaultProxy = proxy;
		var second = Scenes.CheckLevels(1);
		server.Kill();
		// The first check must have saved every level file the server holds, with the same
		// contents.
		Assert.Equal(Directory.GetFiles("../../../../stubs/levels/1").Order().Select(File.ReadAllText), first.Select(File.ReadAllText));
		Assert.Equal(new[] { "lv1_2.txt" }, second.Select(Path.GetFileName));
	}

	[Fact]
	public void StartingItemsAreEquippedAndTheComponentGoes () {
		Scenes.Load("InventoryScene");
		// Item levels must fall within the 2 to 5 range set in Scenes. Id 7 equips nothing.
		Assert.Matches(@"^Sword \w+ [2-5], Helmet \w+ [2-5]; hand: Sword\(Clone\)$", Scenes.Equipped());
		Assert.Null(Scenes.hero.GetComponent<EquipItems>());
	}

	[Fact]
	public void ClickEquipsARandomItem () {
		Scenes.Load("InventoryScene");
		string before = Scenes.Equipped();
		// Contains stops at the first click that changes the summary and tries at most 20, since a
		// single click may leave it unchanged.
		Assert.Contains(Enumerable.Range(0, 20), _ => { Host.Click(Scenes.clickables[0]); return Scenes.Equipped() != before; });
	}

	[Fact]
	public void SlotsSwapItemsOfTheirKindOnlyAndTheAttachmentFollows () {
		Scenes.Load("InventoryScene");
		// The storage ends up empty, the weapon slot holds the Axe, and the Sword is held.
		Assert.Equal(", Axe, Helmet; held Sword", Scenes.SwapThroughSlots());
		Assert.EndsWith("hand: Axe(Clone)", Scenes.Equipped());
	}
}
