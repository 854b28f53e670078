/*
 * Drives the intro scene (0) and the menu scene (1) through taps and simulated frames, then checks
 * label texts, panel alphas, collider states, PlayerPrefs and printed output. The weapons table
 * holds the expected texts for each weapon, in the same order as labels, so cell 0 is the price
 * and cell 2 is the saved weapon name. AssertWeapon, AssertButtons and OpenVideoPrompt are shared
 * steps built on GameTest's helpers. Each test relies on the base constructor to clear PlayerPrefs
 * and reset the ad service before it starts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
	static readonly string[] labels = { "WeaponPrice", "WeaponNumber", "WeaponName", "Ranking", "FiringRate", "Range", "Force", "Damage", "Clip" };
	static readonly string[] sprites = { "WeaponAssaultRifle", "WeaponAK12", "WeaponAKM", "WeaponFAMAS", "WeaponM4A1", "WeaponP90", "WeaponShotgun" };
	static readonly string[] buttons = { "Apply", "MainMenu", "Previous", "Next" };
	/// <summary>
	/// Each row splits on '|' into nine cells that line up with labels; row 1, for example, gives
	/// "100" for WeaponPrice and "AK12" for WeaponName.
	/// </summary>
	static readonly string[][] weapons = new[]
	{
		"50|1|ASSAULT RIFLE|Ranking: 1|Rate: 0.1|Range: 100|Force: 100|Damage: 100|Capacity: 250",
		"100|2|AK12|Ranking: 2|Rate: 0.09|Range: 150|Force: 200|Damage: 150|Capacity: 300",
		"150|3|AKM|Ranking: 3|Rate: 0.07|Range: 150|Force: 200|Damage: 400|Capacity: 400",
		"200|4|FAMAS|Ranking: 4|Rate: 0.05|Range: 300|Force: 300|Damage: 200|Capacity: 1000",
		"200|5|M4A1|Ranking: 5|Rate: 0.06|Range: 200|Force: 300|Damage: 400|Capacity: 700",
		"100|6|P90|Ranking: 6|Rate: 0.08|Range: 150|Force: 100|Damage: 250|Capacity: 320",
		"150|7|SHOTGUN|Ranking: 7|Rate: 1|Range: 150|Force: 400|Damage: 500|Capacity: 120",
	}.Select(w => w.Split('|')).ToArray();

	static void AssertWeapon(int index)
	{
		// labels.Select(Text) reads every label in order, so one assertion compares the whole row.
		Assert.Equal(weapons[index], labels.Select(Text));
		// Exactly one sprite may be enabled, and it must be the one at the same index as the row.
		Assert.Equal(new[] { sprites[index] }, sprites.Where(s => Find<UISprite>(s).enabled));
	}

	/// <summary>
	/// Collider state on the four buttons is how the tests see the weapon panel being blocked or
	/// released.
	/// </summary>
	static void AssertButtons(bool enabled) => Assert.All(buttons, b => Assert.Equal(enabled, Find<BoxCollider>(b).enabled));

	static void OpenVideoPrompt()
	{
		// Next moves to AK12, priced 100, so Apply with the default balance of 50 opens the prompt
		// instead of starting the game.
		Load(1);
		Program.Tap("Next");
		Program.Tap("Apply");
	}

	[Fact]
	public void IntroPlaysTheMovieAndLoadsTheMenuAfter429Seconds()
	{
		SceneManager.LoadScene(0);
		// At 4.2 s the movie line has been printed but the menu is absent; 0.2 s later it exists,
		// so the switch falls between 4.2 s and 4.4 s.
		Engine.Run(4.2f);
		Assert.Contains("Movie: DungeonCommandosOpening.mp4", output.ToString());
		Assert.Null(GameObject.Find("MenuController"));
		Engine.Run(0.2f);
		Assert.NotNull(GameObject.Find("MenuController"));
	}

	[Fact]
	public void MenuConnectsAndShowsTheSavedBalanceElse50()
	{
		Load(1);
		Assert.Contains("Game service: connected", output.ToString());
		Assert.Equal("50", Text("CrystalCount"));
		// Saving a balance and reloading shows that a stored value replaces the default 50.
		PlayerPrefs.SetInt("crystalCount", 120);
		Load(1);
		Assert.Equal("120", Text("CrystalCount"));
	}

	[Theory, InlineData("Easy"), InlineData("Normal"), InlineData("Hard")]
	public void DifficultySavesGameModeAndFadesToTheWeaponPanel(string mode)
	{
		Load(1);
		Program.Tap(mode);
		Assert.Equal(mode, PlayerPrefs.GetString("GameMode"));
		// Halfway through the one-second fade, the weapon panel's alpha is 0.5 to three decimals.
		Engine.Run(0.5f);
		Assert.Equal(0.5f, Alpha("WeaponPanel"), 3);
		Engine.Run(0.5f);
		Assert.Equal(0f, Alpha("MainMenuPanel"), 3);
		Assert.Equal(1f, Alpha("WeaponPanel"), 3);
	}

	[Fact]
	public void MainMenuButtonFadesBack()
	{
		Load(1);
		Program.Tap("Easy");
		Engine.Run(1);
		Program.Tap("MainMenu");
		Engine.Run(1);
		Assert.Equal(1f, Alpha("MainMenuPanel"), 3);
		Assert.Equal(0f, Alpha("WeaponPanel"), 3);
	}

	[Fact]
	public void ActivateWeaponPanelShowsWeaponOneAtOnce()
	{
		Load(1);
		Program.Tap("Next");
		Program.Tap("Previous");
		Program.Tap("Previous");
		// Next, Previous, Previous ends on index 6, so the direct call must reset to weapon one
		// and set both alphas with no frame run.
		Find<mainMenuController>("MenuController").activateWeaponPanel();
		Assert.Equal(weapons[0], labels.Select(Text));
		Assert.True(Find<UISprite>("WeaponAssaultRifle").enabled);
		Assert.Equal((0f, 1f), (Alpha("MainMenuPanel"), Alpha("WeaponPanel")));
	}

	[Fact]
	public void PreviousAndNextCycleTheSevenWeaponsWithWrapAround()
	{
		Load(1);
		for (var i = 1; i <= 7; i++)
		{
			Program.Tap("Next");
			// i % 7 turns the seventh Next into index 0, the wrap from SHOTGUN back to ASSAULT
			// RIFLE.
			AssertWeapon(i % 7);
		}
		for (var i = 6; i >= 0; i--)
		{
			// The first loop ends on index 0, so the first Previous wraps to 6 and the rest walk
			// down to 0.
			Program.Tap("Previous");
			AssertWeapon(i);
		}
	}

	[Fact]
	public void StartWithWeaponOneSavesItBlocksThePanelAndLoadsTheGame()
	{
		Load(1);
		// With timeScale at 0.5, the fill is expected at 0.5 after 2 s, the game scene after 4.1
		// s, and timeScale back at 1 once it loads.
		Time.timeScale = 0.5f;
		Program.Tap("Apply");
		Assert.Equal("ASSAULT RIFLE", PlayerPrefs.GetString("Weapon"));
		AssertButtons(false);
		Engine.Run(2);
		Assert.Equal(0.5f, Find<UISprite>("LoadingFill").fillAmount, 3);
		Assert.Equal(1f, Alpha("LoadingPanel"), 3);
		Assert.Null(GameObject.Find("Turret"));
		Engine.Run(2.1f);
		Assert.NotNull(GameObject.Find("Turret"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void StartNeedsEachWeaponsPriceElseOpensTheVideoPrompt()
	{
		// Weapon 0 is skipped. Each other weapon is tried one crystal below its price and at
		// exactly its price; AK12 at 99 opens the prompt, while at 100 it saves "AK12".
		for (var weapon = 1; weapon < 7; weapon++)
		{
			var price = int.Parse(weapons[weapon][0]);
			foreach (var crystals in new[] { price - 1, price })
			{
				// Clearing prefs every round stops the previous round's saved weapon from showing
				// up in the Weapon assertion.
				PlayerPrefs.DeleteAll();
				PlayerPrefs.SetInt("crystalCount", crystals);
				Load(1);
				for (var i = 0; i < weapon; i++) Program.Tap("Next");
				Program.Tap("Apply");
				Assert.Equal(crystals < price, GameObject.Find("PlayVideoBg") != null);
				AssertButtons(false);
				Assert.Equal(crystals < price ? "" : weapons[weapon][2], PlayerPrefs.GetString("Weapon"));
			}
		}
		// The last round had enough crystals, so running frames afterwards must reach the game
		// scene.
		Engine.Run(3);
		Assert.NotNull(GameObject.Find("Turret"));
	}

	[Fact]
	public void FinishedVideoAddsFiftyCrystalsSavesThemAndClosesThePrompt()
	{
		OpenVideoPrompt();
		Program.Tap("PlayVideo");
		// The default 50 plus 50 from the finished video gives 100, both on the label and in the
		// saved key.
		Assert.Equal("100", Text("CrystalCount"));
		Assert.Equal(100, PlayerPrefs.GetInt("crystalCount"));
		Assert.Null(GameObject.Find("PlayVideoBg"));
		AssertButtons(true);
	}

	[Fact]
	public void UnfinishedVideoPaysNothingAndAnUnreadyOneKeepsThePrompt()
	{
		// Skipped and Failed each close the prompt without paying. The failure message is checked
		// once, after both rounds.
		foreach (var result in new[] { ShowResult.Skipped, ShowResult.Failed })
		{
			Advertisement.result = result;
			OpenVideoPrompt();
			Program.Tap("PlayVideo");
			Assert.Equal("50", Text("CrystalCount"));
			Assert.Null(GameObject.Find("PlayVideoBg"));
			AssertButtons(true);
		}
		Assert.Contains("Error: The ad failed to be shown.", output.ToString());
		// With the service not ready, the tap leaves the prompt open and never writes
		// crystalCount.
		Advertisement.ready = false;
		OpenVideoPrompt();
		Program.Tap("PlayVideo");
		Assert.NotNull(GameObject.Find("PlayVideoBg"));
		Assert.False(PlayerPrefs.HasKey("crystalCount"));
	}

	[Fact]
	public void ClosingTheVideoPromptEnablesTheFourButtons()
	{
		OpenVideoPrompt();
		Program.Tap("ClosePlayVideo");
		Assert.Null(GameObject.Find("PlayVideoBg"));
		AssertButtons(true);
	}

	[Fact]
	public void LeaderboardOpensTheGameServicesLeaderboard()
	{
		Load(1);
		Program.Tap("Leaderboard");
		Assert.Contains("Game service: leaderboard Leaderboard", output.ToString());
	}
}
