using Pathfinding;

/** Executed after every scan. Useful when working with graphs with for example a navmesh */
public delegate void OnGraphDelegate (NavGraph graph);
