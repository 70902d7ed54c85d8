using Pathfinding;
using UnityEngine;

namespace Pathfinding {
	/** Node Action Delegate. For cancelable stuff */
	public delegate bool GraphNodeDelegateCancelable (GraphNode node);
}
