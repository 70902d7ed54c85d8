using UnityEngine;
using Pathfinding;

public class StartingGraphNodePenaltyScript : MonoBehaviour
{
    public int i;
    private GraphUpdateObject guo;

    /// <summary>
    /// Being static, this one graph is shared by every instance.
    /// </summary>
    static GridGraph gg = new GridGraph();

    void Start()
    {
    }

	// Update is called once per frame
	void Update () 
    {
    }
}
