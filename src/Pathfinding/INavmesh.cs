namespace Pathfinding {
	/** Represents an interface for mesh based graphs such as RecastGraph.
	 */
	public interface INavmesh {
		/** Calls callback for each node in the graph */
		void GetNodes (GraphNodeDelegateCancelable del);
	}
}
