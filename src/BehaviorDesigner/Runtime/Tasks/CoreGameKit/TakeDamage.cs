/*
 * Behavior-tree action that applies damagePoints to the Killable on a chosen object, or on the
 * task's own object when none is set. It fails when no Killable component is found and succeeds
 * once the damage call is made.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.CoreGameKit
{
    [TaskCategory("Core GameKit/Killable")]
    [TaskDescription("Inflict points of damage on a Killable.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=122")]
    [TaskIcon("Assets/Behavior Designer/Third Party/CoreGameKit/Editor/CoreGameKitIcon.png")]
    public class TakeDamage : Action
    {
        [Tooltip("The object to take damage")]
        public SharedGameObject killableGameObject;

        [Tooltip("Damage points to hit the Killable with")]
        public SharedInt damagePoints;

        public override TaskStatus OnUpdate()
        {
            // The fallback is stored in the shared variable, so later ticks reuse it without
            // checking again.
            if (killableGameObject.Value == null)
            {
                killableGameObject.Value = this.gameObject;
            }

            var kill = killableGameObject.Value.GetComponent<Killable>();
            if (kill == null)
            {
                return TaskStatus.Failure;
            }

            // Damage is applied on every tick the task runs, so a repeating parent hits the target
            // again each time.
            kill.TakeDamage(damagePoints.Value);

            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            killableGameObject = null;
            damagePoints = 0;
        }
    }
}
