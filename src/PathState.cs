using Pathfinding;

/// <summary>
/// Explicit values follow the lifecycle order, so numeric comparison reflects how far a path has
/// progressed.
/// </summary>
public enum PathState {
	Created = 0,			/**< Path has been created but has not been started calculating yet */
		PathQueue = 1,		/**< Path has been put in the queue */
		Processing = 2,		/**< Path calculation is now running */
		ReturnQueue = 3,	/**< Path calculation complete, but has not been returned yet */
		Returned = 4		/**< Path has been returned, the processing has been completed */
}
