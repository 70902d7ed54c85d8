// Stands in for the pathfinding library's AstarPath and Seeker components: one grid graph, tag updates and an A* search with tag penalties.
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour {
	public static AstarPath active;
	public GridGraph graph = new GridGraph();

	void Awake () {
		active = this;
		graph.Scan();
	}

	// every node inside the bounds (x and z) takes the object's tag
	public void UpdateGraphs (GraphUpdateObject o) {
		foreach (GraphNode node in graph.nodes) {
			Vector3 p = node.position;
			if (o.modifyTag && p.x >= o.bounds.min.x && p.x <= o.bounds.max.x && p.z >= o.bounds.min.z && p.z <= o.bounds.max.z)
				node.Tag = o.setTag;
		}
	}
}

public class Seeker : MonoBehaviour {
	// added to the cost of entering a node of that tag (1000 is one unit of length)
	public int[] tagPenalties = new int[32];

	// searches from the node nearest start to the node nearest end and calls back at once
	public Path StartPath (Vector3 start, Vector3 end, OnPathDelegate callback) {
		Path p = new Path();
		GridGraph g = AstarPath.active == null ? null : AstarPath.active.graph;
		p.error = g == null;
		if (!p.error) {
			int from = g.Nearest(start), to = g.Nearest(end);
			var cost = new Dictionary<int, int> { { from, 0 } };
			var cameFrom = new Dictionary<int, int>();
			var open = new PriorityQueue<int, float>();
			open.Enqueue(from, 0);
			while (open.TryDequeue(out int n, out float _) && n != to) {
				int x = n % g.width, z = n / g.width;
				for (int dx = -1; dx <= 1; dx++) {
					for (int dz = -1; dz <= 1; dz++) {
						if ((dx == 0 && dz == 0) || x + dx < 0 || x + dx >= g.width || z + dz < 0 || z + dz >= g.depth) continue;
						int m = n + dx + dz * g.width;
						int c = cost[n] + (int)(Vector3.Distance(g.nodes[n].position, g.nodes[m].position) * 1000) + tagPenalties[g.nodes[m].Tag];
						if (cost.TryGetValue(m, out int old) && old <= c) continue;
						cost[m] = c;
						cameFrom[m] = n;
						open.Enqueue(m, c + Vector3.Distance(g.nodes[m].position, g.nodes[to].position) * 1000);
					}
				}
			}
			for (int n = to; n != from; n = cameFrom[n]) p.vectorPath.Insert(0, g.nodes[n].position);
			p.vectorPath.Add(end);
		}
		p.CompleteState = p.error ? PathCompleteState.Error : PathCompleteState.Complete;
		callback(p);
		return p;
	}
}
