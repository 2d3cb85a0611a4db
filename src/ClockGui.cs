using UnityEngine;

/// <summary>
/// Draws a circular countdown from two half-disc textures rotated around the centre of the area.
/// </summary>
public class ClockGui : GuiResource {

	public Texture2D rightSideTexture;
	public Texture2D leftSideTexture;
	public Texture2D backTexture;
	public Texture2D blockerTexture;
	public Texture2D shinyTexture;

	private Vector2 centerPoint;
	private bool isPastHalfWay;
	private float rotation;

	private float _percent;	//Entre 0 y 100
	/// <summary>
	/// Porcentaje del reloj: entre 0 y 100
	/// </summary>
	/// <value>The percent.</value>
	public float percent {
		get {
			return _percent;
		}
		set {
			_percent = value;
			// The name is inverted: below 50 percent the clock is past its second half and uses
			// the other texture pair.
			isPastHalfWay = _percent < 50;
			// Example: 25 percent gives 90 degrees of rotation.
			rotation = _percent / 100f * 360f;
		}
	}

	public float startPercent = 50;	//Entre 0 y 100

	public override void Start () {
		base.Start();
		percent = startPercent;
	}

	public override void NormalizeAreas() {
		base.NormalizeAreas();
		float radius = resourceAreaNormalized.width * 0.5f;
		// The area is treated as square; the centre uses the width as diameter on both axes.
		centerPoint = new Vector2(resourceAreaNormalized.x + radius, resourceAreaNormalized.y + radius);
	}
	
	public override void DisplayGui(){
		Matrix4x4 matrixBackup = GUI.matrix;
		//No importa que rotacion tenga la textura de fondo, siempre es blanca
		GUI.DrawTexture(resourceAreaNormalized, backTexture);
		if(isPastHalfWay) {
			//Texturas a partir de las 50 ticks (180 grados)
			GUIUtility.RotateAroundPivot(- (rotation + 180), centerPoint);	//negative
			GUI.DrawTexture(resourceAreaNormalized, leftSideTexture);
			// The matrix is restored before the fixed layers so only the sweeping half rotates.
			GUI.matrix = matrixBackup;
			GUI.DrawTexture(resourceAreaNormalized, blockerTexture);
		} else {
			GUIUtility.RotateAroundPivot(- rotation, centerPoint);	//negative
			GUI.DrawTexture(resourceAreaNormalized, rightSideTexture);
			GUI.matrix = matrixBackup;
			GUI.DrawTexture(resourceAreaNormalized, leftSideTexture);
		}
		//Reflejo en el vidrio del reloj
		if(shinyTexture != null) {
			GUI.DrawTexture(resourceAreaNormalized, shinyTexture);
		}
	}
}
