/// <summary>
/// Callback type taking one Pathfinding.Progress value and returning nothing.
/// </summary>
public delegate void OnScanStatus (Pathfinding.Progress progress);
