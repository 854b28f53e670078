/*
 * Behavior-tree action that fires one or both code-triggered events on a TriggeredSpawner, chosen
 * by two shared flags. When no spawner is assigned, it falls back to a component on the task's own
 * object. If neither exists, it logs an error and fails.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.CoreGameKit
{
    [TaskCategory("Core GameKit/Triggered Spawner")]
    [TaskDescription("Activate a Code Triggered Event in Triggered Spawner in Core GameKit")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=122")]
    [TaskIcon("Assets/Behavior Designer/Third Party/CoreGameKit/Editor/CoreGameKitIcon.png")]
    public class TriggeredSpawnerActivateWave : Action
    {
        [Tooltip("A GameObject with a TriggeredSpawner Component.")]
        public TriggeredSpawner TriggeredSpawnerGameObject;

        [Tooltip("Whether to activate Code Triggered Event 1")]
        public SharedBool codeTriggeredEvent1;
        [Tooltip("Whether to activate Code Triggered Event 2")]
        public SharedBool codeTriggeredEvent2;

        public override TaskStatus OnUpdate()
        {
            // The component found here is kept in the field, so the lookup repeats only while the
            // field is still null.
            if (TriggeredSpawnerGameObject == null)
            {
                TriggeredSpawnerGameObject = GetComponent<TriggeredSpawner>();
            }

            // This second check catches the case where the fallback lookup also found nothing.
            if (TriggeredSpawnerGameObject == null)
            {
                Debug.LogError("You have not specified a Triggered Spawner for action 'TriggeredSpawnerActivateWave'.");
                return TaskStatus.Failure;
            }

            // The flags are checked independently. With both set, event 1 fires before event 2;
            // with neither set, nothing fires, yet the task still returns Success.
            if (codeTriggeredEvent1.Value)
            {
                TriggeredSpawnerGameObject.ActivateCodeTriggeredEvent1();
            }

            if (codeTriggeredEvent2.Value)
            {
                TriggeredSpawnerGameObject.ActivateCodeTriggeredEvent2();
            }

            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            TriggeredSpawnerGameObject = null;
            // Fresh SharedBool instances, rather than null, keep the .Value reads in OnUpdate from
            // failing on a missing variable object.
            codeTriggeredEvent1 = new SharedBool();
            codeTriggeredEvent2 = new SharedBool();
        }
    }
}
