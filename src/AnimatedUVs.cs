using UnityEngine;

public class AnimatedUVs : MonoBehaviour {
	//attach a script with this variables to a material to animate it's UVs
	public	int materialIndex = 0;
	public	Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public	string textureName = "_MainTex";
	
	Vector2 uvOffset = Vector2.zero;
	private Renderer cachedRenderer;
	
	public void Start(){
		cachedRenderer = GetComponent<Renderer>();
	}
	
	void LateUpdate() {
		// The offset keeps advancing while the renderer is hidden, so the texture reappears
		// further along.
		uvOffset += ( uvAnimationRate * Time.deltaTime );
		
		if( cachedRenderer.enabled){
			// Renderer.materials gives this renderer its own material copies, leaving other users
			// of the material unchanged.
			cachedRenderer.materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
		}
	}
}
