// Stand-in for the behavior-tree runtime (BehaviorDesigner.Runtime): shared variables, tasks, their
// attributes, and a BehaviorTree component that binds its tasks and runs them once as a sequence.
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	public abstract class SharedVariable { }

	public class SharedVariable<T> : SharedVariable
	{
		public T Value { get; set; }
		public override string ToString() => "" + Value;
	}

	public class SharedGameObject : SharedVariable<GameObject>
	{
		public static implicit operator SharedGameObject(GameObject value) => new SharedGameObject { Value = value };
	}

	public class SharedVector3 : SharedVariable<Vector3>
	{
		public static implicit operator SharedVector3(Vector3 value) => new SharedVector3 { Value = value };
	}

	public class SharedString : SharedVariable<string>
	{
		public static implicit operator SharedString(string value) => new SharedString { Value = value };
	}

	public class SharedInt : SharedVariable<int>
	{
		public static implicit operator SharedInt(int value) => new SharedInt { Value = value };
	}

	public class SharedBool : SharedVariable<bool> { }

	// Runs its tasks at Start: each is bound to this object and its unset shared variables are made,
	// then they run in order until one fails. status holds the sequence's result.
	public class BehaviorTree : MonoBehaviour
	{
		public List<Task> tasks = new List<Task>();
		public TaskStatus status = TaskStatus.Inactive;

		void Start()
		{
			foreach (var task in tasks)
			{
				task.gameObject = gameObject;
				foreach (var field in task.GetType().GetFields())
					if (typeof(SharedVariable).IsAssignableFrom(field.FieldType) && field.GetValue(task) == null)
						field.SetValue(task, Activator.CreateInstance(field.FieldType));
			}
			status = TaskStatus.Success;
			foreach (var task in tasks)
				if ((status = task.OnUpdate()) == TaskStatus.Failure) break;
		}
	}
}

namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus { Inactive, Failure, Success, Running }

	public abstract class Task
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public virtual TaskStatus OnUpdate() => TaskStatus.Success;
		public virtual void OnReset() { }
	}

	public abstract class Action : Task { }

	[AttributeUsage(AttributeTargets.Class)]
	public class TaskCategoryAttribute : Attribute { public TaskCategoryAttribute(string category) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public class TaskDescriptionAttribute : Attribute { public TaskDescriptionAttribute(string description) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public class HelpURLAttribute : Attribute { public HelpURLAttribute(string url) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public class TaskIconAttribute : Attribute { public TaskIconAttribute(string path) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
