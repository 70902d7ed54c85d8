using Pathfinding;
using UnityEngine;

/** Returns positions for directions callback */
public delegate Vector3[] GetNextTargetDelegate (Path p, Vector3 currentPosition);
