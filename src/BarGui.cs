/*
 * Draws a bar as a background texture with a foreground texture clipped to a group and shifted
 * sideways by percent, plus an optional shiny overlay on top. Drawing relies on the normalized
 * areas computed in NormalizeAreas, and Start sets the initial percent from startPercent.
 */
using UnityEngine;

public class BarGui : GuiResource {

	// Public
	public Rect foregroundArea;
	private Rect foregroundAreaNormalized;

	public Texture2D backgroundTexture;
	public Texture2D foregroundTexture;
	public Texture2D shinyTexture;
	
	public float startPercent;
	
	private Rect foregroundTextureAreaNormalized;
	private float foregroundTextureX;
	
	private float _percent;
	
	public float percent{
		
		set{
			_percent = value; 
			// Recomputes the foreground's horizontal position on each set: 25 gives 0.75 and 0
			// gives 0.5.
			foregroundTextureX = percent / 100.0f + 0.5f;
		}
		
		get{
			return _percent;
		}
		
	}
	
	public override void Start(){
		base.Start();
		
		percent = startPercent;
	}
	
	public override void NormalizeAreas(){
		base.NormalizeAreas();
		foregroundAreaNormalized = EvbetroStudios.GuiTools.GuiHelper.GetArea(foregroundArea, resourceAreaNormalized, true);
		foregroundTextureAreaNormalized = EvbetroStudios.GuiTools.GuiHelper.GetArea(0.5f, 0.5f, foregroundArea.width, foregroundArea.height, new Rect(0.0f,0.0f,foregroundAreaNormalized.width,foregroundAreaNormalized.height), true);
	}

	public override void DisplayGui ()
	{
		GUI.DrawTexture(resourceAreaNormalized, backgroundTexture);
		
		// The group clips the foreground texture to foregroundArea, so only the part inside it
		// shows.
		GUI.BeginGroup(foregroundAreaNormalized);
		GUI.DrawTexture(EvbetroStudios.GuiTools.GuiHelper.GetArea(foregroundTextureX, 0.5f, foregroundArea.width, foregroundArea.height, foregroundTextureAreaNormalized, true), foregroundTexture);
		GUI.EndGroup();
		
		if(shinyTexture != null){
			GUI.DrawTexture(foregroundAreaNormalized,shinyTexture);
		}
	}
}
