/*
 * Behavior-tree action that makes the Killable on a chosen object, or on the task's own object by
 * default, invincible for invincibleTime. It returns Failure when no Killable component exists and
 * otherwise returns Success immediately, without waiting for the invincibility to end.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.CoreGameKit
{
    [TaskCategory("Core GameKit/Killable")]
    [TaskDescription("Make a Killable object invincible for X seconds.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=122")]
    [TaskIcon("Assets/Behavior Designer/Third Party/CoreGameKit/Editor/CoreGameKitIcon.png")]
    public class TemporaryInvincibility : Action
    {
        [Tooltip("The object to become invincible temporary")]
        public SharedGameObject killableGameObject;

        [Tooltip("The amount of time to make the Killable invincible")]
        public SharedInt invincibleTime;

        public override TaskStatus OnUpdate()
        {
            if (killableGameObject.Value == null)
            {
                // The fallback persists in the shared variable, so the task's own object remains
                // the target on later ticks.
                killableGameObject.Value = this.gameObject;
            }

            var kill = killableGameObject.Value.GetComponent<Killable>();
            if (kill == null)
            {
                return TaskStatus.Failure;
            }

            // The integer is passed straight through as the duration, and running the task again
            // calls this again with the same value.
            kill.TemporaryInvincibility(invincibleTime.Value);

            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            killableGameObject = null;
            invincibleTime = 0;
        }
    }
}
