/*
 * Plays a columns-by-rows sprite sheet by scaling the shared material's main texture to one tile
 * and stepping its offset at framesPerSecond, looping forever.
 */
using UnityEngine;
using System.Collections;

internal class AnimateTiledTexture : MonoBehaviour
{	
	private int index = 0;
	
	public int columns = 2;
	public int rows = 2;
	public float framesPerSecond = 10f;
	
	void Start ()
	{	
		// Start the process loop
		StartCoroutine(updateTiling());

		// Set the scale of the texture
		Vector2 scale = new Vector2 ( (1.0f / columns), (1.0f / rows));
		renderer.sharedMaterial.SetTextureScale ("_MainTex", scale);
	}
	
	IEnumerator updateTiling()
	{
		while (true)
		{
			index++;
			if (index >= rows * columns){
				index = 0;
			}
			
			// For 2 columns and index 3: x = 1.5 - 1 = 0.5 and y = 1 / 2 = 0.5.
			Vector2 offset = new Vector2( (float)index / columns - index / columns, (float)(index / columns) / rows);

			renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);
			
			yield return new WaitForSeconds(1f / framesPerSecond);
		}
	}
}
