using Pathfinding;
using UnityEngine;

namespace Pathfinding {
	/** Modifies the path in different ways. Can be used alone but is preferably used with a Seeker universal script for ease of use. */
	public interface IPathModifier {
		/** Relative order for the modifiers to run.
		 * A lower priority will run before a higher priority.
		 */
		int Priority {
			get;
			set;
		}

		/** Type of input.
		 * What this modifier expects as input */
		ModifierData input {
			// input and output are read-only here; Priority is the only settable member.
			get;
		}
		
		/** Type of output.
		 * What this modifier outputs */
		ModifierData output {
			get;
		}

		/// <summary>
		/// Unlike Apply, ApplyOriginal and PreProcess receive only the path, with no ModifierData
		/// source.
		/// </summary>
		void ApplyOriginal (Path p);

		/** Modifies a path.
		 * \param source Specifies what data is currently availible.
		 * \param p The path we should modify.
		 */
		void Apply (Path p, ModifierData source);

		void PreProcess (Path p);
	}
}
