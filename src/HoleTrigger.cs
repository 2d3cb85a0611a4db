/*
 * Ends the level the first time a Player-tagged object collides with the hole. It plays a sound,
 * records the end time, stops the ball and disables its controller, then starts a coroutine. That
 * coroutine locks the in-game menu, spawns three effects above the hole, zooms the camera out, and
 * after three seconds reopens the menu on the level-completed screen. levelCompleted latches so
 * later collisions do nothing.
 */
using UnityEngine;
using System.Collections;

public class HoleTrigger : MonoBehaviour {
    private bool levelCompleted = false;
    private AudioSource cachedAudioSource;
    private UniversalAdMobManager universalAdMobManager;
    public GameObject fireworks, explosionOne, explosionTwo;

    // Use this for initialization
    public void Start () {
        this.cachedAudioSource = this.GetComponent<AudioSource>();
    }

    /// <summary>
    /// Ends the level when the player reachs the hole
    /// </summary>
    /// <param name="col"></param>
    public void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Player" && !this.levelCompleted)
        {
            this.cachedAudioSource.Play();
            this.levelCompleted = true;
            // StarManager reads this end time.
            StarManager.endTime = Time.time;
            col.rigidbody.velocity = Vector3.zero;
            // Disabling the controller keeps the player from shooting the ball again after it has
            // been stopped.
            col.rigidbody.GetComponent<BallController>().enabled = false;
            // Started by name, so the coroutine method must keep this exact name.
            this.StartCoroutine("ExecuteWinAnimation");
        }
    }

    public IEnumerator ExecuteWinAnimation()
    {
		// Needs an object tagged InGameGui; the menu is disabled so it can't be used during the
		// celebration.
		InGameMenuManager inGameMenuManager = GameObject.FindWithTag("InGameGui").GetComponent<InGameMenuManager>();
        inGameMenuManager.enabled = false;
        yield return new WaitForSeconds(0.5f);
        Vector3 holePosition = this.transform.position;
        // Fireworks appear 1 unit above the hole; the explosions sit 7 units up at mirrored
        // offsets of 2 on x and 2.5 on z.
        GameObject fireworksGo = Instantiate(this.fireworks, new Vector3(holePosition.x, holePosition.y+1.0f, holePosition.z), this.fireworks.transform.rotation) as GameObject;
        GameObject explosionOneGo = Instantiate(this.explosionOne, new Vector3(holePosition.x+2.0f, holePosition.y+7.0f, holePosition.z+2.5f), this.explosionOne.transform.rotation) as GameObject;
        GameObject explosionTwoGo = Instantiate(this.explosionTwo, new Vector3(holePosition.x+-2.0f, holePosition.y+7.0f, holePosition.z+-2.5f), this.explosionOne.transform.rotation) as GameObject;
        Destroy(fireworksGo, 3.0f);
        Destroy(explosionOneGo, 3.0f);
        Destroy(explosionTwoGo, 3.0f);

        TBDragOrbit cameraScript = Camera.main.GetComponent<TBDragOrbit>();
        // With a maxDistance of 20, the camera eases toward 15 at zoom speed 2.
        cameraScript.IdealDistance = cameraScript.maxDistance * 0.75f;
        cameraScript.smoothZoomSpeed = 2.0f;
        // Matches the 3-second lifetime of the effects, so the menu opens as they vanish.
        yield return new WaitForSeconds(3.0f);
        inGameMenuManager.enabled = true;
        inGameMenuManager.LoadMenu(MenuType.LevelCompleted);

        // The interstitial is skipped for full-version players.
        if (!UniversalInAppPurchaseManager.isFullVersion) {
            UniversalChartBoostManager.ShowInterstitial("Level Completed");
        }
    } 
}
