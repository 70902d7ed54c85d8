using Pathfinding;
using UnityEngine;

/** Delegate for the AstarPath.OnScan function, it receives one parameter being a reference to the script calling it
 * \see AstarPath::OnScan
 */
public delegate void OnScanDelegate (AstarPath script);
