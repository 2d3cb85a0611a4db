using UnityEngine;
using EvbetroStudios.GuiTools;

/// <summary>
/// Base for GUI widgets that have a pixel area and draw it after scaling.
/// </summary>
public abstract class GuiResource : MonoBehaviour {
	
	public Rect resourceArea;	//Pixeles del recurso a mostrar

	public Rect resourceAreaNormalized {get;protected set;}	//Con properties no se pueden cambiar los valores en la clase que las hereda

	public virtual void Start() {
		// Subclasses that override Start must call the base version, or the area stays empty.
		NormalizeAreas();
	}
	
	public virtual void NormalizeAreas() {
		// The area is recomputed only at Start, so later screen size changes are not picked up.
		resourceAreaNormalized = GuiHelper.GetArea(resourceArea, true);
	}

	public abstract void DisplayGui();
}
