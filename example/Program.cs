// The start: does the engine's part. It fills the build settings with the three scenes, built in code,
// loads scene 0, then reads typed commands (tap NAME, slide VALUE, wait SECONDS) and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.CoreGameKit;
using DarkTonic.CoreGameKit;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	// What each menu button calls, as the widget library's click events would; game buttons get OnClick.
	static readonly Dictionary<string, System.Action> clicks = new Dictionary<string, System.Action>();

	/// <summary>
	/// Builds the scene list, loads the intro, prints the starting screen, then runs one command
	/// per typed line and prints the screen again, until input ends and ReadLine gives null.
	/// </summary>
	public static void Main()
	{
		Register();
		SceneManager.LoadScene(0);
		Console.WriteLine(Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// A count of two keeps everything after the first word together, so "wait 1.5" gives
			// ["wait", "1.5"] and a name is passed whole.
			var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			// A blank or one-word line is skipped with no echo and no screen.
			if (words.Length < 2) continue;
			Console.WriteLine("> " + line);
			// Numbers are parsed with the invariant culture, so the decimal mark is always '.'.
			// Engine.Run rounds wait's seconds to whole 0.02 s frames, so 1.5 s gives 75 frames.
			if (words[0] == "tap") Tap(words[1]);
			else if (words[0] == "slide") Slide(float.Parse(words[1], CultureInfo.InvariantCulture));
			else if (words[0] == "wait") Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			else Console.WriteLine("Commands: tap NAME, slide VALUE, wait SECONDS");
			Console.WriteLine(Screen());
		}
	}

	/// <summary>
	/// A builder's position in the list is the build index that LoadScene takes: 0 is the intro
	/// object carrying playVideo, 1 the menu, 2 the game. The builders run only when their scene is
	/// loaded.
	/// </summary>
	public static void Register()
	{
		// Cleared first, so calling Register again does not append a second set behind the first.
		SceneManager.scenes.Clear();
		SceneManager.scenes.AddRange(new System.Action[] { () => Add<playVideo>("Intro"), Menu, Game });
	}

	// A click reaches a button only while it and its parents are active and its collider is enabled.
	public static void Tap(string name)
	{
		// GameObject.Find skips inactive objects, so a button under an inactive parent such as
		// PlayVideoBg cannot be tapped.
		var button = GameObject.Find(name);
		// Comparing with true also rejects an object with no collider (null), such as a label. A
		// panel's alpha is not checked, so the buttons of a faded-out panel still take taps.
		if (button == null || button.GetComponent<BoxCollider>()?.enabled != true) return;
		// Menu buttons run the controller method stored by Button. Game buttons have none and get
		// OnClick on every component, so Turret reaches startTurretAttackButton.
		if (clicks.TryGetValue(name, out var click)) click();
		else button.SendMessage("OnClick");
	}

	public static void Slide(float value)
	{
		// Takes the first active object, in creation order, that has a UISlider. Only the game
		// scene builds one, Sensitivity.
		var slider = Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UISlider>()).FirstOrDefault(s => s != null);
		// In the intro and the menu a slide does nothing.
		if (slider == null) return;
		slider.value = value;
		// Setting value raises no event, so the method that the widget's change event would call
		// is called here by hand. The slider found must carry setJoystickSensitivity, as
		// Sensitivity does.
		slider.GetComponent<setJoystickSensitivity>().changeRotationValue();
	}

	/// <summary>
	/// Prints one line per active object in creation order, adding each part only when that
	/// component is there, e.g. "  LoadingFill on fill 0" or "  TurretSpot1 at (10, 0, 5)".
	/// </summary>
	public static string Screen() => string.Join("\n", Engine.objects.Where(g => g.activeInHierarchy).Select(g =>
	{
		var s = "  " + g.name;
		if (g.GetComponent<UILabel>() is UILabel label) s += " \"" + label.text + "\"";
		if (g.GetComponent<UIPanel>() is UIPanel panel) s += " alpha " + F(panel.alpha);
		// A fill is shown only below 1, the default for a full sprite.
		if (g.GetComponent<UISprite>() is UISprite sprite) s += (sprite.enabled ? " on" : " off") + (sprite.fillAmount < 1 ? " fill " + F(sprite.fillAmount) : "");
		if (g.GetComponent<UISlider>() is UISlider slider) s += " value " + F(slider.value);
		if (g.GetComponent<BoxCollider>() is BoxCollider box && !box.enabled) s += " (collider off)";
		if (g.GetComponent<DOTweenAnimation>() is DOTweenAnimation tween) s += " tween " + F(tween.progress);
		if (!g.transform.position.Equals(Vector3.zero)) s += " at " + g.transform.position;
		return s;
	}));

	/// <summary>
	/// Gives at most two decimals with '.' whatever the culture: 0.333 gives "0.33" and 1 gives
	/// "1".
	/// </summary>
	static string F(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

	/// <summary>
	/// The object is created active and switched off last, after its parent and position are set.
	/// With a Component as parent it hangs under that component's transform; with null it is a
	/// root.
	/// </summary>
	static GameObject Obj(string name, Component parent = null, bool active = true, Vector3 position = default)
	{
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		g.transform.position = position;
		g.SetActive(active);
		return g;
	}

	static T Add<T>(string name, Component parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

	/// <summary>
	/// The collider is what lets Tap reach the button. The delegate is stored under the name, so a
	/// later button with the same name replaces it.
	/// </summary>
	static GameObject Button(string name, Component parent, System.Action click = null)
	{
		var button = Obj(name, parent);
		button.AddComponent<BoxCollider>();
		if (click != null) clicks[name] = click;
		return button;
	}

	/// <summary>
	/// Makes a root panel whose alpha starts at from, with a TweenAlpha that moves it to to when
	/// played forward. The main menu fades from 1 to 0; the weapon and loading panels fade from 0
	/// to 1.
	/// </summary>
	static UIPanel Panel(string name, float from, float to)
	{
		var panel = Add<UIPanel>(name);
		panel.alpha = from;
		var tween = panel.gameObject.AddComponent<TweenAlpha>();
		tween.from = from;
		tween.to = to;
		return panel;
	}

	static UILabel Label(string name, Component parent, string text)
	{
		var label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, Component parent, bool on)
	{
		var sprite = Add<UISprite>(name, parent);
		sprite.enabled = on;
		return sprite;
	}

	static void Menu()
	{
		// Drops the previous scene's delegates, which would otherwise still fire for objects with
		// the same names.
		clicks.Clear();
		var m = Add<mainMenuController>("MenuController");
		var main = m.MainMenuPanel = Panel("MainMenuPanel", 1, 0);
		var weapon = m.WeaponPanel = Panel("WeaponPanel", 0, 1);
		m.LoadingPanel = Panel("LoadingPanel", 0, 1);
		// The loading fill starts empty. Its TweenFill keeps from 0 and to 1 and runs over 2 s.
		m.loadingFillSprite = Sprite("LoadingFill", m.LoadingPanel, true);
		m.loadingFillSprite.fillAmount = 0;
		m.loadingFillSprite.gameObject.AddComponent<TweenFill>().duration = 2;
		m.crystalCountLabel = Label("CrystalCount", null, "");
		Button("Easy", main, m.buttonEasyGame);
		Button("Normal", main, m.buttonNormalGame);
		Button("Hard", main, m.buttonHardGame);
		Button("Leaderboard", main, m.loadLeaderboardWindow);
		// Only the first weapon sprite starts visible.
		m.WeaponAssaultRifle = Sprite("WeaponAssaultRifle", weapon, true);
		m.WeaponAK12 = Sprite("WeaponAK12", weapon, false);
		m.WeaponAKM = Sprite("WeaponAKM", weapon, false);
		m.WeaponFAMAS = Sprite("WeaponFAMAS", weapon, false);
		m.WeaponM4A1 = Sprite("WeaponM4A1", weapon, false);
		m.WeaponP90 = Sprite("WeaponP90", weapon, false);
		m.WeaponShotgun = Sprite("WeaponShotgun", weapon, false);
		m.WeaponPriceLabel = Label("WeaponPrice", weapon, "50");
		m.WeaponNumberLabel = Label("WeaponNumber", weapon, "1");
		m.WeaponNameLabel = Label("WeaponName", weapon, "ASSAULT RIFLE");
		m.LabelRanking = Label("Ranking", weapon, "Ranking: 1");
		m.LabelFiringRate = Label("FiringRate", weapon, "Rate: 0.1");
		m.LabelRange = Label("Range", weapon, "Range: 100");
		m.LabelForce = Label("Force", weapon, "Force: 100");
		m.LabelDamage = Label("Damage", weapon, "Damage: 100");
		m.LabelClip = Label("Clip", weapon, "Capacity: 250");
		m.PreviousWeaponBgGO = Button("Previous", weapon, m.selectPrevWeapon);
		m.NextWeaponBgGO = Button("Next", weapon, m.selectNextWeapon);
		m.APPLYGO = Button("Apply", weapon, m.StartGame);
		m.MainMenuButtonGO = Button("MainMenu", weapon, m.switchToMainMenu);
		// PlayVideoBg starts inactive, which hides its two buttons from Tap until something
		// activates it.
		m.PlayVideoBgGO = Obj("PlayVideoBg", weapon, false);
		Button("PlayVideo", m.PlayVideoBgGO.transform, m.ShowRewardedAd);
		Button("ClosePlayVideo", m.PlayVideoBgGO.transform, m.returnFromPlayVideo);
	}

	static void Game()
	{
		clicks.Clear();
		// Turret and AirAttack get no delegate, so Tap sends them OnClick.
		var turret = Button("Turret", null).AddComponent<startTurretAttackButton>();
		turret.gameObject.AddComponent<DOTweenAnimation>();
		turret.turretPutSfx = new AudioClip { name = "TurretPut" };
		// TurretGun is an inactive template; the tests look for its copies, one per wave.
		turret.turretGameObj = Obj("TurretGun", null, false);
		for (var i = 0; i < 8; i++)
		{
			// Sets the public fields wave0TurretPosition to wave7TurretPosition, and the matching
			// player fields, by name. Spot i is at (10i, 0, 5) and player spot i at (10i, 0, -5);
			// for wave 3 these are (30, 0, 5) and (30, 0, -5).
			typeof(startTurretAttackButton).GetField("wave" + i + "TurretPosition").SetValue(turret, Obj("TurretSpot" + i, position: new Vector3(10 * i, 0, 5)));
			typeof(startTurretAttackButton).GetField("wave" + i + "TurretPlayerPosition").SetValue(turret, Obj("PlayerSpot" + i, position: new Vector3(10 * i, 0, -5)));
		}
		turret.turretTimeLabel = Label("TurretTime", null, "10");
		turret.turretTimeGuiObj = Obj("TurretTimer");
		turret.turretTimeGuiObj.AddComponent<DOTweenAnimation>();
		var air = Button("AirAttack", null).AddComponent<startAirAttackButton>();
		air.gameObject.AddComponent<DOTweenAnimation>();
		air.bombExplosionSfx = new AudioClip { name = "BombExplosion" };
		var slider = Add<UISlider>("Sensitivity");
		slider.gameObject.AddComponent<setJoystickSensitivity>().myTouchLook = Add<vp_UITouchLook>("TouchLook");
		// The tests expect Effect to be gone between 2.9 s and 3.1 s.
		Add<myVpRemoval>("Effect").LifeTime = 3;

		// Enemy is an inactive template with 10 hit points; spawned enemies are copies of it.
		var enemy = Obj("Enemy", null, false);
		enemy.AddComponent<Killable>().hitPoints = 10;
		// The pool has a single item of weight 1, so every weighted pick from EnemyPool is Enemy.
		Add<WavePrefabPool>("EnemyPool").poolItems.Add((enemy.transform, 1));
		var spawner = Obj("Spawner", position: new Vector3(0, 0, 20));
		spawner.AddComponent<WaveSyncroPrefabSpawner>().prefab = enemy.transform;
		spawner.AddComponent<TriggeredSpawner>().codeTriggeredEvent1Prefab = enemy.transform;
		var spawned = new SharedGameObject();
		// The tasks run in this order on the spawner's first frame. spawned is one shared
		// variable, so the object that SpawnFromPool stores is the one made invincible for 2 s and
		// then dealt 5 damage.
		spawner.AddComponent<BehaviorTree>().tasks.AddRange(new Task[]
		{
			new SpawnFromPool { prefabSource = WaveSpecifics.SpawnOrigin.PrefabPool, prefabPoolByName = "EnemyPool", spawnPositionMode = LevelSettings.SpawnPositionMode.SpawnerLocation, spawnedGameObject = spawned },
			new SpawnOne(),
			new TemporaryInvincibility { killableGameObject = spawned, invincibleTime = 2 },
			new TakeDamage { killableGameObject = spawned, damagePoints = 5 },
			new TriggeredSpawnerActivateWave { codeTriggeredEvent1 = new SharedBool { Value = true } },
		});
	}
}
