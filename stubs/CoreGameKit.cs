// Stand-in for the spawner and pool kit (DarkTonic.CoreGameKit): prefab pools with weights, PoolBoss
// spawning and reusing despawned copies, Killable hit points, and the syncro and triggered spawners.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DarkTonic.CoreGameKit
{
	public class LevelSettings : MonoBehaviour
	{
		public enum SpawnPositionMode { CustomLocation, SpawnerLocation, OtherObject }
		public enum RotationType { UsePrefabOrSpawnPointRotation, CustomEuler }

		public static WavePrefabPool GetFirstMatchingPrefabPool(string name) =>
			Engine.objects.Where(g => g.name == name).Select(g => g.GetComponent<WavePrefabPool>()).FirstOrDefault(p => p != null);
	}

	public class WaveSpecifics
	{
		public enum SpawnOrigin { Prefab, PrefabPool }
	}

	public class WavePrefabPool : MonoBehaviour
	{
		public List<(Transform prefab, int weight)> poolItems = new List<(Transform, int)>();
		static readonly System.Random random = new System.Random();

		public Transform GetRandomWeightedTransform()
		{
			var pick = random.Next(poolItems.Sum(i => i.weight));
			return poolItems.First(i => (pick -= i.weight) < 0).prefab;
		}
	}

	public static class PoolBoss
	{
		static readonly Dictionary<Transform, List<Transform>> copies = new Dictionary<Transform, List<Transform>>();

		// An active copy of the prefab there, reusing a despawned one when there is one; null for no prefab.
		public static Transform SpawnInPool(Transform transToSpawn, Vector3 position, Quaternion rotation)
		{
			if (transToSpawn == null) return null;
			if (!copies.TryGetValue(transToSpawn, out var list)) copies[transToSpawn] = list = new List<Transform>();
			list.RemoveAll(t => t.gameObject.destroyed);
			var copy = list.FirstOrDefault(t => !t.gameObject.activeSelf);
			if (copy == null)
			{
				list.Add(copy = (Transform)UnityEngine.Object.Instantiate(transToSpawn, position, rotation));
			}
			copy.position = position;
			copy.rotation = rotation;
			copy.gameObject.SetActive(true);
			return copy;
		}

		public static void Despawn(Transform transToDespawn) => transToDespawn.gameObject.SetActive(false);
	}

	public class WaveSyncroPrefabSpawner : MonoBehaviour
	{
		public Transform prefab;

		public void SpawnOneItem() => PoolBoss.SpawnInPool(prefab, transform.position, transform.rotation);
	}

	public class Killable : MonoBehaviour
	{
		public int hitPoints = 1;
		float invincibleUntil = float.MinValue;

		public void TakeDamage(int damagePoints)
		{
			if (Time.time < invincibleUntil) return;
			hitPoints -= damagePoints;
			if (hitPoints <= 0) PoolBoss.Despawn(transform);
		}

		public void TemporaryInvincibility(float seconds) => invincibleUntil = Time.time + seconds;
	}

	public class TriggeredSpawner : MonoBehaviour
	{
		public Transform codeTriggeredEvent1Prefab, codeTriggeredEvent2Prefab;
		public int codeTriggeredEvent1Count = 1, codeTriggeredEvent2Count = 1;

		public void ActivateCodeTriggeredEvent1() => Spawn(codeTriggeredEvent1Prefab, codeTriggeredEvent1Count);
		public void ActivateCodeTriggeredEvent2() => Spawn(codeTriggeredEvent2Prefab, codeTriggeredEvent2Count);

		void Spawn(Transform prefab, int count)
		{
			for (var i = 0; i < count; i++) PoolBoss.SpawnInPool(prefab, transform.position, transform.rotation);
		}
	}
}
