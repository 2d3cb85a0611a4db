using UnityEngine;

/// <summary>
/// Fading power bar; the script disables itself once fully hidden.
/// </summary>
public class ForceMeterGui : MonoBehaviour {

	private BarGui barGui;

	private float alpha;
	//Gui que debe mostrarse
	private bool showGui;

	// Use this for initialization
	public void Start () {
		barGui = GetComponent<BarGui>();
		//Para que no salga la Gui hasta que se mueva la ball
		this.enabled = false;
	}
	
	public void OnGUI() {
		//Cuando la opacidad sea mayor que 0, se mostraran los objetos
		if(alpha > 0) {
			GUI.color = new Color(1,1,1,alpha);
			this.barGui.DisplayGui();
		}
	}

	/// <summary>
	/// Actualiza el estado de la Gui, pasandole la fuerza
	/// </summary>
	/// <param name="force">Force.</param>
	public void UpdateForce(float force) {
		// Example: half of maxForce shows 50 percent.
		barGui.percent = force / BallController.maxForce * 100;
	}

	public void ResetForce() {
		barGui.percent = 0f;
	}

	public void Enable() {
		//Activa la barra
		this.enabled = showGui = true;
	}

	public void Disable() {
		//Desactiva la barra
		showGui = false;
	}

	public void Update() {
		//Muestra u oculta la Gui lentamente
		if(showGui == true) {
			this.FadeIn();
		} else {
			this.FadeOut();
		}
	}

	/// <summary>
	/// Muestra la Gui escondida
	/// </summary>
	public void FadeIn() {
		if(alpha == 1)
			return;

		// Lerp never quite reaches its target, so the threshold below snaps it to it.
		alpha = Mathf.Lerp(alpha, 1, Time.deltaTime * 5);
		
		//Si ya casi es opaco, se hace opaco
		if(alpha > 0.98f) {
			alpha = 1;
		}
	}

	/// <summary>
	/// Esconde la Gui actual
	/// </summary>
	public void FadeOut() {
		if(alpha == 0)
			return;

		alpha = Mathf.Lerp(alpha, 0, Time.deltaTime * 5);
		
		//Si ya casi no se ve, se hace transparente y deshabilita el script
		if(alpha < 0.01f) {
			alpha = 0;
			// The force is cleared only once the bar is invisible, so the bar never visibly drops
			// to zero.
			ResetForce();
			this.enabled = false;

		}
	}
}
