/*
 * Behavior-tree action that spawns one object through the pool manager and stores it in a shared
 * variable. OnUpdate calls SpawnOne on every tick. SpawnOne first picks the source transform:
 * either a direct prefab, or a weighted pick from a prefab pool found by reference or by name. It
 * then builds a rotation and a position from the chosen modes, spawns the object, optionally
 * reparents it, and writes it to spawnedGameObject. Any missing input is logged and ends the spawn
 * early, leaving spawnedGameObject unchanged.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.CoreGameKit
{
    [TaskCategory("Core GameKit/Pooling")]
    [TaskDescription("Spawn one prefab from Pool Boss in Core GameKit")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=122")]
    [TaskIcon("Assets/Behavior Designer/Third Party/CoreGameKit/Editor/CoreGameKitIcon.png")]
    public class SpawnFromPool : Action
    {
        /// <summary>
        /// Chooses whether the position comes from spawnLocation, the task's own transform or
        /// otherObjectForPosition; any other mode leaves the position at the origin.
        /// </summary>
        public LevelSettings.SpawnPositionMode spawnPositionMode;
        public SharedVector3 spawnLocation;
			
        public SharedGameObject otherObjectForPosition;
        
        [Tooltip("Choose 'Custom Euler' to enter a rotation")]
        public LevelSettings.RotationType rotationType;

        [Tooltip("Only used when 'Custom Euler' is chosen above for Rotation Type")]
        public SharedVector3 eulerRotation;

        [Tooltip("The Game Object to parent the spawned object under (optional)")]
        public SharedGameObject parentGameObject;

        [Tooltip("The variable to store the spawned object in.")]
        public SharedGameObject spawnedGameObject;
        
        /// <summary>
        /// Prefab reads prefabToSpawn; PrefabPool uses prefabPoolByRef and falls back to a lookup
        /// by prefabPoolByName.
        /// </summary>
        public WaveSpecifics.SpawnOrigin prefabSource = WaveSpecifics.SpawnOrigin.Prefab;
        
        [Tooltip("Drag your prefab here, or assign a prefab pool below")]
        public SharedGameObject prefabToSpawn;
        
        [Tooltip("Drag your prefab pool here, or type the name below if this game object is not in the Scene.")]
        public WavePrefabPool prefabPoolByRef;
        
        [Tooltip("Type the prefab pool name here, only if this game object is not in the Scene, otherwise use the field above.")]
        public SharedString prefabPoolByName;

        public override TaskStatus OnUpdate()
        {
            SpawnOne();
            // Success is returned even when SpawnOne stops early after logging an error, so a
            // spawn that did not happen shows only in the console, not in the tree's flow.
            return TaskStatus.Success;
        }

        void SpawnOne()
        {
            Transform prefabTrans = null;

            switch (prefabSource)
            {
                case WaveSpecifics.SpawnOrigin.Prefab:
                    if (prefabToSpawn.Value == null)
                    {
                        Debug.LogError("No prefab to spawn has been assigned in FSM in Game Object '" + transform.name + "'.");
                        return;
                    }
                    prefabTrans = prefabToSpawn.Value.transform;
                    break;
                case WaveSpecifics.SpawnOrigin.PrefabPool:
                    // The name lookup runs only while no reference is set. The pool it finds is
                    // stored in prefabPoolByRef, so later ticks skip the lookup and keep using
                    // that pool even if the name variable changes.
                    if (prefabPoolByRef == null)
                    {
                        if (!string.IsNullOrEmpty(prefabPoolByName.Value))
                        {
                            prefabPoolByRef = LevelSettings.GetFirstMatchingPrefabPool(prefabPoolByName.Value);
                            if (prefabPoolByRef == null)
                            {
                                Debug.LogError("Prefab pool '" + prefabPoolByName + "' not found.");
                                return;
                            }
                        } else
                        {
                            Debug.LogError("No prefab pool specified. Either use Prefab Pool By Ref or Prefab Pool By Name.");
                            return;
                        }
                    }
                    // A new weighted draw is made on each tick, so successive spawns from the same
                    // pool may produce different prefabs.
                    prefabTrans = prefabPoolByRef.GetRandomWeightedTransform();
                    break;
                // Any other source leaves prefabTrans null, and that null is what the spawn call
                // below receives.
                default:
                    break;
            }

            var customRotation = Quaternion.identity;

            // For example, eulerRotation (0, 90, 0) gives a 90-degree turn about the Y axis; every
            // other rotation type passes identity.
            if (rotationType == LevelSettings.RotationType.CustomEuler)
            {
                customRotation = Quaternion.Euler(eulerRotation.Value);
            }

            var position = Vector3.zero;
            switch (spawnPositionMode)
            {
                case LevelSettings.SpawnPositionMode.CustomLocation:
                    position = spawnLocation.Value;
                    break;
                case LevelSettings.SpawnPositionMode.SpawnerLocation:
                    position = transform.position;
                    break;
                case LevelSettings.SpawnPositionMode.OtherObject:
                    if (otherObjectForPosition.Value == null)
                    {
                        Debug.LogError("No game object specified for 'Other Object For Position'");
                        return;
                    }
                    position = otherObjectForPosition.Value.transform.position;
                    break;
            }

            var t = DarkTonic.CoreGameKit.PoolBoss.SpawnInPool(prefabTrans, position, customRotation);
            // A null result ends the spawn before any parenting, and the shared output keeps
            // whatever it held before.
            if (t == null)
            {
                // The ternary is needed because prefabTrans can still be null here when the source
                // switch fell through to default.
                Debug.LogError("Could not spawn: " + (prefabTrans != null ? prefabTrans.name : string.Empty));
                return;
            }
            // Parenting happens after the spawn at the world position. Setting Transform.parent
            // keeps that world position rather than treating it as local.
            if (parentGameObject.Value != null)
            {
                t.parent = parentGameObject.Value.transform;
            }
            spawnedGameObject.Value = t.gameObject;
        }

        /// <summary>
        /// Restores the inspector defaults. Plain values assigned to shared fields go through the
        /// shared types' implicit conversions, while null drops the variable object entirely.
        /// </summary>
        public override void OnReset()
        {
            prefabSource = WaveSpecifics.SpawnOrigin.Prefab;
            prefabToSpawn = null;
            prefabPoolByRef = null;
            prefabPoolByName = string.Empty;
            spawnPositionMode = LevelSettings.SpawnPositionMode.CustomLocation;
            spawnLocation = Vector3.zero;
            otherObjectForPosition = null;
            rotationType = LevelSettings.RotationType.UsePrefabOrSpawnPointRotation;
            eulerRotation = Vector3.zero;
            parentGameObject = null;
            spawnedGameObject = null;
        }
    }
}
