using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding {
	/** Represents an interface for graphs.
	 * Mainly used for the RecastGraph since the Pathfinding.RecastGraph.NavmeshTile class
	 * implements it, but it might be useful for other custom graphs as well.
	 */
	
	public interface IFunnelGraph {
		
		/// <summary>
		/// Results go into the caller's left and right lists; sIndex and eIndex select the span of
		/// path used.
		/// </summary>
		void BuildFunnelCorridor (List<GraphNode> path, int sIndex, int eIndex, List<Vector3> left, List<Vector3> right);
		
		void AddPortal (GraphNode n1, GraphNode n2, List<Vector3> left, List<Vector3> right);
	}
}
