using UnityEngine;

/// <summary>
/// Members take implicit values 0, 1 and 2 in declaration order.
/// </summary>
public enum GraphUpdateThreading {
	UnityThread,
	SeparateThread,
	/** All work items are executed on a separate thread, but the OnPostScan code (e.g for recalculating the navigation mesh) will be called for each \link Pathfinding.NavGraph.CanUpdateAsync graph which supports it\endlink
	 * (mesh classes do) as soon as the graph has been recalculated.*/
	SeparateAndUnityInit
}
