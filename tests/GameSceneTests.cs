/*
 * Loads the game scene (build index 2) and drives it with Tap, Slide, notifications and
 * Engine.Run. It checks the saved sensitivity, the air and turret buttons after activation or
 * countdown, and removal of the effect after its lifetime.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

public class GameSceneTests : GameTest
{
	class Listener : MonoBehaviour
	{
		public int calls;
		void doAirAttack() => calls++;
	}

	[Fact]
	public void SensitivityAppliesTheSavedValueElse03AndTheSliderSavesIt()
	{
		Load(2);
		var look = Find<vp_UITouchLook>("TouchLook");
		// With no saved rotation, 0.3 goes to both look axes and to the slider, and is saved.
		Assert.Equal((0.3f, 0.3f, 0.3f, 0.3f), (look.RotationSensitivity.x, look.RotationSensitivity.y, Find<UISlider>("Sensitivity").value, PlayerPrefs.GetFloat("rotation")));
		Program.Slide(0.7f);
		Assert.Equal((0.7f, 0.7f, 0.7f), (look.RotationSensitivity.x, look.RotationSensitivity.y, PlayerPrefs.GetFloat("rotation")));
		// After a reload, the saved 0.7 is read back into both axes and the slider.
		Load(2);
		look = Find<vp_UITouchLook>("TouchLook");
		Assert.Equal((0.7f, 0.7f, 0.7f), (look.RotationSensitivity.x, look.RotationSensitivity.y, Find<UISlider>("Sensitivity").value));
	}

	[Fact]
	public void AirAttackShakesTheCameraRewindsItsTweenAndPostsDoAirAttack()
	{
		Load(2);
		var listener = new GameObject("Listener").AddComponent<Listener>();
		NotificationCenter.DefaultCenter.AddObserver(listener, "doAirAttack");
		var tween = Find<DOTweenAnimation>("AirAttack");
		NotificationCenter.DefaultCenter.PostNotification(null, "activateAirAttackButton");
		Engine.Run(0.5f);
		Assert.True(tween.progress > 0);
		Program.Tap("AirAttack");
		Assert.Contains("Camera shake 3 with sound BombExplosion", output.ToString());
		Assert.Equal(0, tween.progress);
		Assert.Equal(1, listener.calls);
	}

	[Fact]
	public void TurretCountsDownThenPlacesATurretAtTheWavesSpotAndMovesThePlayer()
	{
		Load(2);
		// After 2.5 s of the countdown from 10, the label reads 7.
		Engine.Run(2.5f);
		Assert.Equal("7", Text("TurretTime"));
		var button = Find<DOTweenAnimation>("Turret");
		NotificationCenter.DefaultCenter.PostNotification(null, "activateTurretAttackButton");
		for (var wave = 0; wave < 8; wave++)
		{
			LevelController.levelWaveNumber = wave;
			// 10.2 s outlasts the countdown, so the label reads 0 and the button's tween has
			// started.
			Engine.Run(10.2f);
			Assert.Equal("0", Text("TurretTime"));
			Assert.True(button.progress > 0);
			Program.Tap("Turret");
			Assert.Equal(0, button.progress);
			// Each wave's turret copy lands on that wave's spot, e.g. (30, 0, 5) for wave 3.
			Assert.Equal(GameObject.Find("TurretSpot" + wave).transform.position, Spawned("TurretGun")[wave]);
			Assert.Equal(GameObject.Find("PlayerSpot" + wave).transform.position, vp_LocalPlayer.Position);
			button.DOPlay();
		}
		Assert.Contains("Sound: TurretPut", output.ToString());
		var timer = Find<DOTweenAnimation>("TurretTimer");
		Engine.Run(0.5f);
		Assert.Equal(("9", true), (Text("TurretTime"), timer.progress > 0));
		Engine.Run(9.6f);
		Assert.Equal(0, timer.progress);
	}

	[Fact]
	public void TurretClickDoesNothingInTheCooldownAndPlacesNoTurretOutsideWavesZeroToSeven()
	{
		Load(2);
		// 9.9 s is still inside the 10 s countdown, so the tap plays no sound.
		Engine.Run(9.9f);
		Program.Tap("Turret");
		Assert.DoesNotContain("Sound", output.ToString());
		// Wave 8 has no spot: the tap still plays the sound and restarts the countdown, but places
		// no turret.
		LevelController.levelWaveNumber = 8;
		Engine.Run(0.2f);
		Program.Tap("Turret");
		Engine.Run(0.1f);
		Assert.Contains("Sound: TurretPut", output.ToString());
		Assert.Equal("9", Text("TurretTime"));
		Assert.Empty(Spawned("TurretGun"));
	}

	[Fact]
	public void RemovalDestroysItsObjectAfterLifeTimeButNotBeforeATenth()
	{
		Load(2);
		Engine.Run(2.9f);
		Assert.NotNull(GameObject.Find("Effect"));
		Engine.Run(0.2f);
		Assert.Null(GameObject.Find("Effect"));
		// With LifeTime 0, the object is still there after 0.08 s (four frames) and gone by 0.12 s
		// (six frames).
		Scene(() => new GameObject("Spark").AddComponent<myVpRemoval>().LifeTime = 0);
		Engine.Run(0.08f);
		Assert.NotNull(GameObject.Find("Spark"));
		Engine.Run(0.04f);
		Assert.Null(GameObject.Find("Spark"));
	}

	[Fact]
	public void RemovalDisabledBeforeItsTimeKeepsItsObject()
	{
		Load(2);
		Find<myVpRemoval>("Effect").enabled = false;
		Engine.Run(4);
		Assert.NotNull(GameObject.Find("Effect"));
	}
}
