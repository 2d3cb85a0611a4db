using UnityEngine;
using System.Collections;

/// <summary>
/// On first contact with the ball, starts the target animation and a countdown; when it ends the
/// animation plays in reverse.
/// </summary>
[RequireComponent(typeof (AudioSource))]
public class ClocktimerSwitch : MonoBehaviour {

	public BeginEndAnimation target;
	public Texture switchActivatedTexture;
	public Texture switchDeactivatedTexture;
	public AudioClip switchActivatedSound;
	public AudioClip switchDeactivatedSound;
	public AudioClip ticTacSound;

	private float startTime;
	private float timeRemaining;

	private ClockGui clockGui;
	private bool clockIsPaused = true;
	public float delayTime = 5;

	// Use this for initialization
	public void Start () {
		clockGui = GetComponent<ClockGui>();
	}

	public void OnGUI() {
		if(clockIsPaused)
			return;
		clockGui.DisplayGui();
	}
	
	// Update is called once per frame
	public void Update () {
		if(!clockIsPaused) {
			DoCountDown();
		}
	}

	public void DoCountDown() {
		//Decrementa el reloj
		timeRemaining = startTime - Time.time;
		// Example: 2.5 s left with a 5 s delay shows 50 percent.
		clockGui.percent = timeRemaining / delayTime * 100;

		// The clock pauses before TimeIsUp so the switch can be pressed again right away.
		if(timeRemaining < 0) {
			timeRemaining = 0;
			clockIsPaused = true;
			this.TimeIsUp();
		}
	}

	private void TimeIsUp() {
		//El efecto contrario al colider
		target.PlayEndAnimation();

		//Permite reutilizar el material
		renderer.material.mainTexture = switchDeactivatedTexture;
		// Stop ends the looping tick sound started in PlayActivationSounds; it comes first, as it
		// would also cut the one-shot.
		audio.Stop();
		audio.PlayOneShot(switchDeactivatedSound);
	}

	public void OnTriggerEnter(Collider col) {
		//Si es una trigger no sirve, solo lo activa la cara superior
		if(col.gameObject.tag == "Player" && !col.isTrigger) {
			// Contacts while the clock runs are ignored, so the timer does not restart.
			if(clockIsPaused) {

				renderer.material.mainTexture = switchActivatedTexture;

				//Lanza mediante la corrutina el sonido del switch
				StartCoroutine("PlayActivationSounds");

				clockIsPaused = false;
				// startTime holds the finish time, not the moment of activation.
				startTime = Time.time + delayTime;

				//Lanza la corrutina del target
				target.PlayBeginAnimation();
			}
		}
	}

	IEnumerator PlayActivationSounds() {
		//Al activar el interruptor
		audio.PlayOneShot(switchActivatedSound);
		//Espera el final del sonido
		yield return new WaitForSeconds(1);
		// The one-second wait keeps the tick from starting over the activation sound.
		audio.Play();
	}
}
