/*
 * Paints three colours as equal vertical bands on a 12-by-4 texture and sets it as the renderer's
 * main texture, destroying any texture it made before.
 */
using UnityEngine;

// A clickable swatch (its object has a collider): a texture with a band of each colour.
public class FaceQuad : MonoBehaviour {

	public Color colorA = Color.white;
	public Color colorB = Color.gray;
	public Color colorC = Color.gray;
	private Texture2D faceTexture = null;
	private const int bandSize = 4;

	public void generateFaceQuad(){
		destroyTexture();
		Color[] colors = { colorA, colorB, colorC };
		Color[] pixels = new Color[bandSize * 3 * bandSize];
		for(int i = 0; i < pixels.Length; i++){
			// The column is i modulo 12, and its band is that column divided by 4. For example, i
			// = 17 gives column 5, band 1, colorB; columns 0–3 are A, 4–7 B and 8–11 C.
			pixels[i] = colors[(i % (bandSize * 3)) / bandSize];
		}
		faceTexture = new Texture2D(bandSize * 3, bandSize, TextureFormat.ARGB32, false);
		faceTexture.SetPixels(pixels);
		faceTexture.Apply(false, false);
		faceTexture.name = name + " face";
		if(renderer != null && renderer.material != null){
			renderer.material.mainTexture = faceTexture;
		}
	}

	public void destroyTexture(){
		if(faceTexture != null){
			Destroy(faceTexture);
			faceTexture = null;
		}
	}
}
