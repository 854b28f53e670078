/*
 * Checks behaviour-tree actions that spawn prefabs, deal damage, grant invincibility and fire
 * triggered waves. Run attaches a fresh BehaviorTree to the owner, adds the tasks, advances one
 * 0.02 s frame and returns the tree's status. Obj places objects along x, so a clone's position
 * shows which spawner or object was used. Spawned only matches active clones. Killable starts
 * every target at 10 hit points, so damage can be read straight from the remaining points.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.CoreGameKit;
using DarkTonic.CoreGameKit;
using UnityEngine;
using Xunit;

public class TaskTests : GameTest
{
	// Runs the tasks through a BehaviorTree on the object, as the runtime would, and gives its result.
	static TaskStatus Run(GameObject owner, params Task[] tasks)
	{
		var tree = owner.AddComponent<BehaviorTree>();
		tree.tasks.AddRange(tasks);
		Engine.Run(0.02f);
		return tree.status;
	}

	static GameObject Obj(string name, float x = 0)
	{
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, 0, 0);
		return g;
	}

	static Transform Prefab(string name)
	{
		var prefab = Obj(name);
		// The prefab is deactivated so it does not take part in the scene; only its spawned clones
		// are counted.
		prefab.SetActive(false);
		return prefab.transform;
	}

	static Killable Killable(GameObject owner)
	{
		var killable = owner.AddComponent<Killable>();
		// With 10 points, 4 damage leaves 6 and 10 damage leaves 0.
		killable.hitPoints = 10;
		return killable;
	}

	[Fact]
	public void SpawnFromPoolSpawnsAPrefabOrAPoolsPrefabAtTheChosenPlace()
	{
		var prefab = Prefab("Enemy");
		var spawner = Obj("Spawner", 1);
		var other = Obj("Other", 2);
		// The clone must land at spawnLocation (0,5,0) with a 90° y rotation and other as its
		// parent.
		var task = new SpawnFromPool { prefabToSpawn = prefab.gameObject, spawnLocation = new Vector3(0, 5, 0), rotationType = LevelSettings.RotationType.CustomEuler, eulerRotation = new Vector3(0, 90, 0), parentGameObject = other };
		Assert.Equal(TaskStatus.Success, Run(spawner, task));
		var spawned = task.spawnedGameObject.Value.transform;
		Assert.Equal((new Vector3(0, 5, 0), new Vector3(0, 90, 0), other.transform), (spawned.position, spawned.rotation.eulerAngles, spawned.parent));

		// Pool entries are (prefab, weight) pairs; this pool is found by its object name "Pool".
		new GameObject("Pool").AddComponent<WavePrefabPool>().poolItems.Add((prefab, 1));
		// SpawnerLocation puts this clone at the spawner's x of 1, the second Enemy position.
		Run(spawner, new SpawnFromPool { prefabSource = WaveSpecifics.SpawnOrigin.PrefabPool, prefabPoolByName = "Pool", spawnPositionMode = LevelSettings.SpawnPositionMode.SpawnerLocation });
		var pool = new GameObject("Pool 2").AddComponent<WavePrefabPool>();
		pool.poolItems.Add((Prefab("Boss"), 1));
		// The pool is given by reference, and OtherObject puts the Boss at other's x of 2.
		Run(spawner, new SpawnFromPool { prefabSource = WaveSpecifics.SpawnOrigin.PrefabPool, prefabPoolByRef = pool, spawnPositionMode = LevelSettings.SpawnPositionMode.OtherObject, otherObjectForPosition = other });
		Assert.Equal(new[] { new Vector3(0, 5, 0), new Vector3(1, 0, 0) }, Spawned("Enemy"));
		Assert.Equal(new[] { new Vector3(2, 0, 0) }, Spawned("Boss"));
	}

	[Fact]
	public void SpawnFromPoolLogsAnErrorAndSpawnsNothingWhenItsSourceOrPlaceIsMissing()
	{
		var spawner = Obj("Spawner");
		// There are four misconfigurations: no prefab, an unknown pool name, a pool source with
		// neither ref nor name, and OtherObject mode with no object. Each must spawn nothing and
		// log its own error.
		var tasks = new[]
		{
			new SpawnFromPool(),
			new SpawnFromPool { prefabSource = WaveSpecifics.SpawnOrigin.PrefabPool, prefabPoolByName = "Nowhere" },
			new SpawnFromPool { prefabSource = WaveSpecifics.SpawnOrigin.PrefabPool },
			new SpawnFromPool { prefabToSpawn = Prefab("Enemy").gameObject, spawnPositionMode = LevelSettings.SpawnPositionMode.OtherObject },
		};
		foreach (var task in tasks) Run(spawner, task);
		Assert.All(tasks, t => Assert.Null(t.spawnedGameObject.Value));
		Assert.Empty(Spawned("Enemy"));
		Assert.Contains("Error: No prefab to spawn has been assigned in FSM in Game Object 'Spawner'.", output.ToString());
		Assert.Contains("Error: Prefab pool 'Nowhere' not found.", output.ToString());
		Assert.Contains("Error: No prefab pool specified. Either use Prefab Pool By Ref or Prefab Pool By Name.", output.ToString());
		Assert.Contains("Error: No game object specified for 'Other Object For Position'", output.ToString());
	}

	[Fact]
	public void SpawnOneSpawnsFromTheSetSpawnerElseItsOwn()
	{
		var prefab = Prefab("Enemy");
		var own = Obj("Own", 1);
		own.AddComponent<WaveSyncroPrefabSpawner>().prefab = prefab;
		var other = Obj("Other", 2);
		other.AddComponent<WaveSyncroPrefabSpawner>().prefab = prefab;
		// The first SpawnOne uses own's spawner at x 1; the second uses other's at x 2.
		Assert.Equal(TaskStatus.Success, Run(own, new SpawnOne(), new SpawnOne { spawnerGameObject = other }));
		Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0) }, Spawned("Enemy"));
	}

	[Fact]
	public void TakeDamageHitsTheSetKillableElseItsOwn()
	{
		var own = Obj("Own");
		var ownKillable = Killable(own);
		var other = Killable(Obj("Other"));
		// Other drops 10→6; own drops 10→0, and at 0 own is deactivated.
		Assert.Equal(TaskStatus.Success, Run(own, new TakeDamage { killableGameObject = other.gameObject, damagePoints = 4 }, new TakeDamage { damagePoints = 10 }));
		Assert.Equal((6, 0), (other.hitPoints, ownKillable.hitPoints));
		Assert.False(own.activeSelf);
	}

	[Fact]
	public void TemporaryInvincibilityIgnoresDamageForThatTime()
	{
		var own = Obj("Own");
		var killable = Killable(own);
		// Invincibility is granted to own from a tree on a different object, for 2 s.
		Run(Obj("Other"), new TemporaryInvincibility { killableGameObject = own, invincibleTime = 2 });
		Run(own, new TakeDamage { damagePoints = 4 });
		// Just under 2 s (1.9 s plus the Run frames) damage is still ignored; after another 0.1 s
		// it lands, 10→6.
		Engine.Run(1.9f);
		Run(own, new TakeDamage { damagePoints = 4 });
		Assert.Equal(10, killable.hitPoints);
		Engine.Run(0.1f);
		Run(own, new TakeDamage { damagePoints = 4 });
		Assert.Equal(6, killable.hitPoints);
	}

	[Fact]
	public void TriggeredSpawnerActivateWaveActivatesEachChosenEventOnTheSetSpawnerElseItsOwn()
	{
		var own = Obj("Own", 1).AddComponent<TriggeredSpawner>();
		own.codeTriggeredEvent1Prefab = Prefab("Enemy");
		own.codeTriggeredEvent1Count = 2;
		own.codeTriggeredEvent2Prefab = Prefab("Boss");
		var other = Obj("Other", 2).AddComponent<TriggeredSpawner>();
		other.codeTriggeredEvent2Prefab = own.codeTriggeredEvent2Prefab;
		// Event 1 with a count of 2 spawns two Enemies at own's x of 1. The second task targets
		// other and fires only event 2, so one Boss appears at x 2.
		Run(own.gameObject, new TriggeredSpawnerActivateWave { codeTriggeredEvent1 = new SharedBool { Value = true } });
		Run(own.gameObject, new TriggeredSpawnerActivateWave { TriggeredSpawnerGameObject = other, codeTriggeredEvent2 = new SharedBool { Value = true } });
		Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(1, 0, 0) }, Spawned("Enemy"));
		Assert.Equal(new[] { new Vector3(2, 0, 0) }, Spawned("Boss"));
	}

	[Fact]
	public void TasksFailOnAnObjectWithoutTheirComponent()
	{
		var empty = Obj("Empty");
		// Each owner lacks the task's component, so every task must fail; only the
		// triggered-spawner message is checked.
		foreach (var task in new Task[] { new SpawnOne(), new TakeDamage(), new TemporaryInvincibility(), new TriggeredSpawnerActivateWave() })
			Assert.Equal(TaskStatus.Failure, Run(empty, task));
		Assert.Contains("Error: You have not specified a Triggered Spawner for action 'TriggeredSpawnerActivateWave'.", output.ToString());
	}

	[Fact]
	public void TasksRunOnTheirDefaultsAfterOnReset()
	{
		var enemy = Prefab("Enemy");
		var pool = new GameObject("Pool").AddComponent<WavePrefabPool>();
		pool.poolItems.Add((enemy, 1));
		GameObject Spawner(string name, float x)
		{
			var g = Obj(name, x);
			Killable(g);
			g.AddComponent<WaveSyncroPrefabSpawner>().prefab = enemy;
			g.AddComponent<TriggeredSpawner>().codeTriggeredEvent1Prefab = enemy;
			return g;
		}
		var own = Spawner("Own", 1);
		var other = Spawner("Other", 2);
		var tasks = new Task[]
		{
			new SpawnOne { spawnerGameObject = other },
			new TemporaryInvincibility { killableGameObject = other, invincibleTime = 5 },
			new TakeDamage { killableGameObject = other, damagePoints = 5 },
			new TriggeredSpawnerActivateWave { TriggeredSpawnerGameObject = other.GetComponent<TriggeredSpawner>(), codeTriggeredEvent1 = new SharedBool { Value = true } },
			new SpawnFromPool { prefabSource = WaveSpecifics.SpawnOrigin.PrefabPool, prefabPoolByRef = pool },
		};
		// After OnReset the assertions expect one Enemy at own's x of 1, no hit points lost on
		// either object, and SpawnFromPool's missing-prefab error. So the set targets, damage,
		// event flag and pool no longer apply.
		foreach (var task in tasks) task.OnReset();
		Assert.Equal(TaskStatus.Success, Run(own, tasks));
		Assert.Equal(new[] { new Vector3(1, 0, 0) }, Spawned("Enemy"));
		Assert.Equal((10, 10), (own.GetComponent<Killable>().hitPoints, other.GetComponent<Killable>().hitPoints));
		Assert.Contains("Error: No prefab to spawn", output.ToString());
		// A later 1-point hit on own lands (10→9), so no invincibility from the reset task is in
		// force.
		Run(own, new TakeDamage { damagePoints = 1 });
		Assert.Equal(9, own.GetComponent<Killable>().hitPoints);
	}
}
