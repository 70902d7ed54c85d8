/*
 * Drives the rigidbody at speed 9 toward where the mouse ray meets y = 0, logging particle hits.
 */
using UnityEngine;

public class TestCollision : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        var mousePos = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Moves along the ray by origin.y / direction.y, so y reaches 0.
        var targetPos = mousePos.origin - mousePos.direction / mousePos.direction.y * mousePos.origin.y;

        GetComponent<Rigidbody>().velocity = (targetPos - transform.position).normalized * 9f;
    }

    void OnParticleCollision(GameObject other)
    {
        print("collision");
    }

}
