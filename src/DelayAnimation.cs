/*
 * Postpones the default animation by delayTime seconds; with zero or a negative delay it is left
 * alone.
 */
using UnityEngine;
using System.Collections;

public class DelayAnimation : MonoBehaviour {

	public float delayTime;

	// Use this for initialization
	public void Start () {
		if(delayTime > 0) {
			animation.Stop();
			StartCoroutine("Delay");
		}
	}

	public IEnumerator Delay() {
		yield return new WaitForSeconds(delayTime);
		animation.Play();
	}
}
