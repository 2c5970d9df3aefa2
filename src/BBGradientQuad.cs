using UnityEngine;

// A quad with a colour per corner: A and B lower, C and D upper. The material takes the lower colour.
public class BBGradientQuad : MonoBehaviour {

	public Color colorA = Color.white;
	public Color colorB = Color.white;
	public Color colorC = Color.white;
	public Color colorD = Color.white;

	void Start(){
		updateColors();
	}

	public void updateColors(){
		if(renderer != null && renderer.material != null){
			renderer.material.color = colorA;
		}
	}

	public void setSolidColor(Color color){
		setGradient(color, color);
	}

	public void setGradient(Color lower, Color upper){
		colorA = colorB = lower;
		colorC = colorD = upper;
		updateColors();
	}
}
