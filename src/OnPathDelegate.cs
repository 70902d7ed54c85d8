using Pathfinding;
using UnityEngine;

/** Path callback */
public delegate void OnPathDelegate (Path p);
