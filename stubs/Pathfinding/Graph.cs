// Stands in for the pathfinding library's graph, node and path types: only what the game and this replacement use.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding {
	public struct Int3 { }

	public struct Progress { }

	public enum ModifierData { All }

	public class NavGraph { }

	public class GraphNode {
		public Vector3 position;
		public int Tag;
	}

	// width x depth nodes of nodeSize, laid out round center
	public class GridGraph : NavGraph {
		public Vector3 center;
		public int width, depth;
		public float nodeSize = 1;
		public GraphNode[] nodes = new GraphNode[0];

		public void Scan () {
			nodes = new GraphNode[width * depth];
			for (int z = 0; z < depth; z++)
				for (int x = 0; x < width; x++)
					nodes[z * width + x] = new GraphNode { position = center + new Vector3((x - (width - 1) / 2f) * nodeSize, 0, (z - (depth - 1) / 2f) * nodeSize) };
		}

		public int Nearest (Vector3 p) {
			int x = Mathf.RoundToInt((p.x - center.x) / nodeSize + (width - 1) / 2f), z = Mathf.RoundToInt((p.z - center.z) / nodeSize + (depth - 1) / 2f);
			return System.Math.Clamp(z, 0, depth - 1) * width + System.Math.Clamp(x, 0, width - 1);
		}
	}

	public class GraphUpdateObject {
		public Bounds bounds;
		public bool modifyTag, updatePhysics = true;
		public int setTag;
		public GraphUpdateObject (Bounds b) { bounds = b; }
	}

	public class Path {
		public List<Vector3> vectorPath = new List<Vector3>();
		public bool error;
		public PathCompleteState CompleteState;
	}
}
