/*
 * Shows the arrow with its fade-in animation on demand and hides it by switching off its renderer,
 * starting hidden.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

	private Renderer cachedRenderer;
	private Animation cachedAnimation;
	
	public void Start () {
		
		cachedRenderer = GetComponent<Renderer>();
		cachedAnimation = GetComponent<Animation>();
		
		Disable();
	}
	
	public void Enable(){
		cachedRenderer.enabled = true;
		cachedAnimation.Play("ArrowFadeIn");
	}
	
	public void Disable(){
		cachedRenderer.enabled = false;
	}
}
