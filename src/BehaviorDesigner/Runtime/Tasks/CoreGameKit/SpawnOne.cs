/*
 * Behavior-tree action that asks the WaveSyncroPrefabSpawner on a chosen object, or on the task's
 * own object by default, to spawn one item. It returns Failure when that object has no such
 * component and Success once the spawn call has been made.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.CoreGameKit
{
    [TaskCategory("Core GameKit/Syncro Spawner")]
    [TaskDescription("Spawn one item from a Syncro Spawner.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=122")]
    [TaskIcon("Assets/Behavior Designer/Third Party/CoreGameKit/Editor/CoreGameKitIcon.png")]
    public class SpawnOne : Action
    {
        [Tooltip("The object with a WaveSyncroPrefabSpawner component")]
        public SharedGameObject spawnerGameObject;

        [Tooltip("The name of the scenario (World Variable Mod Group)")]
        public SharedString scenarioName;

        public override TaskStatus OnUpdate()
        {
            // When no target is assigned, the task's own object is written into the shared
            // variable, so it stays the target on later ticks and for anything else reading that
            // variable.
            if (spawnerGameObject.Value == null)
            {
                spawnerGameObject.Value = this.gameObject;
            }

            var spawner = spawnerGameObject.Value.GetComponent<WaveSyncroPrefabSpawner>();
            if (spawner == null)
            {
                return TaskStatus.Failure;
            }

            // The task does not wait for anything here; one item is requested on each tick it
            // runs.
            spawner.SpawnOneItem();

            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            spawnerGameObject = null;
            scenarioName = string.Empty;
        }
    }
}
