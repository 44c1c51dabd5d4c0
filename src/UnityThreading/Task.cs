namespace UnityThreading
{
	/// <summary>
	/// Describes a possible TaskOrderingSystem.
	/// </summary>
	public enum TaskSortingSystem
	{
		/// <summary>
		/// Tasks will never be reorderd.
		/// You have to manually reorder the tasks as you wish by using Task.ChangeOrder().
		/// </summary>
		NeverReorder = 0,
		
		/// <summary>
		/// The tasks will assume its natural position on their owner task scheduledTask collection when its created or on calling a Task.TaskOrderingSystem setter.
		/// </summary>
		ReorderWhenAdded = 1,
		
		/// <summary>
		/// Each time a task is executed the order will be updated. This way tasks will hop one position back in order due execution.
		/// This approach can be useful to use a defined amount of tasks while giving thes ame order chance to all tasks (e.g. multiplayer request queue).
		/// </summary>
		ReorderWhenExecuted = 2
	}

	/// <summary>
	/// Represents the method that will handle the progress changed event of a Task instance.
	/// </summary>
	/// <param name="sender">The task raised the event.</param>
	public delegate void TaskEndedEventHandler(Task sender);
}
