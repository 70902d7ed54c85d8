using UnityEngine;

/** Only used for formatting reasons in the Editor scripts.
 * \since Added in 3.2.0
 */
public enum ConnectionType {
	/// <summary>
	/// Members are implicitly numbered: Connection is 0, ModifyNode is 1.
	/// </summary>
	Connection,
	ModifyNode
}
