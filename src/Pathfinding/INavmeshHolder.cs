using UnityEngine;

namespace Pathfinding {
	/** Helper which handles data management for meshes.
	 * Only useful for a few custom modifiers, do not implement directly.
	 */
	public interface INavmeshHolder {
		/** World position of vertex i (e.g tile local) */
		Int3 GetVertex (int i);

		/** Original (non-tile local) index of vertex i */
		int GetVertexArrayIndex (int index);

		/// <summary>
		/// Splits tileIndex into x and z tile coordinates through the out parameters.
		/// </summary>
		void GetTileCoordinates (int tileIndex, out int x, out int z);
	}
}
