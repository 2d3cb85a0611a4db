// Stand-in for the third-party fading script: while BeTransparent keeps being called, the renderers
// under its object fade out; once the calls stop they fade back in and the script removes itself.
using UnityEngine;

public class AutoTransparent : MonoBehaviour
{
	public float transparentAlpha = 0.3f;
	public float fadeSpeed = 4;
	float lastCallTime = float.NegativeInfinity;

	public void BeTransparent() { lastCallTime = Time.time; }

	public void Update()
	{
		bool fading = Time.time - lastCallTime <= 0.1f;
		bool restored = true;
		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>()) {
			Color color = r.material.color;
			color.a = Mathf.Lerp(color.a, fading ? transparentAlpha : 1, Time.deltaTime * fadeSpeed);
			if (!fading && color.a > 0.99f) color.a = 1;
			restored &= color.a == 1;
			r.material.color = color;
		}
		if (!fading && restored) Destroy(this);
	}
}
