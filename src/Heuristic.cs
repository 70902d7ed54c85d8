/// <summary>
/// Enumerates four heuristic kinds: Manhattan, DiagonalManhattan, Euclidean, or None.
/// </summary>
public enum Heuristic {
	Manhattan,
	DiagonalManhattan,
	Euclidean,
	None
}
