using Pathfinding;
using UnityEngine;

/** Node Action Delegate */
public delegate void NodeDelegate (GraphNode node);

namespace Pathfinding {
	/** Node Action Delegate */
	public delegate void GraphNodeDelegate (GraphNode node);
}
