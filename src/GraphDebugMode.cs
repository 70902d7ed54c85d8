/** What to show in the Scene view when looking at graphs. */
public enum GraphDebugMode {
	/** Colored by area. Each area (e.g sidewalk, road area) is rendered in a unique color */
	Areas,
	/** Colored by the G value. The G value is the cost of reaching the node from the start. */
	G,
	/** Color the nodes according to their H value. The H value is an estimate of the distance to the target, here measured in node count. */
	H,
	/** Colored by the F (G+H) value. The F value indicates how good a node is, a lower value is better than a higher value. */
	F,
	/** Colored by the penalty applied based on the tag of the node */
	Penalty,
	/** Visualizes the connections of every node. Only guaranteed to work with supported graphs (e.g grid, recast and navmesh). */
	Connections,
	/** Colored by the tag value of the node. This is the tag applied to node using for example, a NodeModifier component or a TagModifier. */
	Tags
}
