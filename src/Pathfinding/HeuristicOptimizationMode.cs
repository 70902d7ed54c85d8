/*
 * Declares four heuristic optimization modes: None, Random, RandomSpreadOut and Custom.
 */
namespace Pathfinding {
	public enum HeuristicOptimizationMode {
		None,
		Random,
		RandomSpreadOut,
		Custom
	}
}
