/*
 * Marks the pathfinding graph under a cube's collider with tag 1 while smoke is active, then
 * restores tag 0, resets its state and returns itself to the fire controller's smoke pool. Init
 * starts the cycle and needs Start to have run first. Update counts the timer down only when not
 * paused, and the Kill coroutine polls that timer.
 */
using UnityEngine;
using System.Collections;
using Pathfinding;

public class SmokeScript : MonoBehaviour
{
    public GameObject pathfindingCube;
    private BoxCollider bCollider;
    private GraphUpdateObject guo;

    private float life = 11;
    private float destroyDelay = 2.3f;
    private FireController fireController;
    private ParticleSystem smokeParticles;

    private GameManagerScript gameManager;

    private BoxCollider mainCollider;
    private Color origColor;
    public bool isExtraDamage;

    private float timer;
    private bool isPaused;
    private bool isFirstFrame = true;

    private void OnPauseGame()
    {
        isPaused = true;
        if (smokeParticles != null)
            smokeParticles.Pause();
    }
    private void OnResumeGame()
    {
        isPaused = false;
        if (smokeParticles != null)
            smokeParticles.Play();

    }

	void Start () 
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
		bCollider = pathfindingCube.GetComponent<BoxCollider>();
		fireController = GameObject.Find("Fire").GetComponent<FireController>();

        smokeParticles = transform.FindChild("SmokeParticles").GetComponent<ParticleSystem>();
        smokeParticles.GetComponent<Renderer>().material.renderQueue = 2801;
        // Saved so Kill can undo the darker powerup color before the object is reused.
        origColor = smokeParticles.startColor;

        mainCollider = GetComponent<BoxCollider>();
	}

    public void Init()
    {
        //change smoke color
        if (gameManager.powerupIndex == 1)
        {
            if (smokeParticles != null)
                smokeParticles.startColor = new Color(.3f, .3f, .3f, .6f);
            isExtraDamage = true;
        }

        // The same object is reused in Kill with tag 0, so both updates cover the same bounds.
        guo = new GraphUpdateObject(bCollider.bounds);
        guo.modifyTag = true;
        guo.setTag = 1;
        guo.updatePhysics = false;

		AstarPath.active.UpdateGraphs(guo);  



        StartCoroutine(Kill());
    }

	// Update is called once per frame
    void Update()
    {
        if (isPaused)
            return;
        timer -= Time.deltaTime;
    }

    /// <summary>
    /// With life 11 and destroyDelay 2.3, the collider and tag clear after 8.7 unpaused seconds,
    /// and deactivation follows 2.3 seconds later.
    /// </summary>
    IEnumerator Kill()
    {
        timer = life;

        while (timer > destroyDelay)
            yield return null;

        mainCollider.enabled = false;


        //change the pathfinding back
        guo.setTag = 0;
        AstarPath.active.UpdateGraphs(guo);  

        while (timer > 0)
            yield return null;

        if (smokeParticles != null)
            smokeParticles.startColor = origColor;
        isExtraDamage = false;
        mainCollider.enabled = true;

        // Pooled and disabled last, with the collider re-enabled, so the object is ready for its
        // next Init.
        fireController.smokePool.Add(transform.gameObject);
        gameObject.SetActive(false);

    }
}
