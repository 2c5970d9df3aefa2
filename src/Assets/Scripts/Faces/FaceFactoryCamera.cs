using UnityEngine;

// Renders the avatar's face into faceCache, and moves to frame the avatar for the colour chooser.
public class FaceFactoryCamera : MonoBehaviour {

	public Vector3 colorPosition = Vector3.zero;
	public int cacheSize = 256;
	public Texture2D faceCache = null;

	private static FaceFactoryCamera sharedInstance = null;
	public static FaceFactoryCamera instance{
		get{
			if(sharedInstance == null){
				sharedInstance = FindObjectOfType(typeof(FaceFactoryCamera)) as FaceFactoryCamera;
				if(sharedInstance == null){
					Debug.Log("Could not locate a FaceFactoryCamera object. You have to have exactly one FaceFactoryCamera in the scene.");
				}
			}
			return sharedInstance;
		}
	}

	public void moveToColorPosition(){
		transform.localPosition = colorPosition;
	}

	/// <summary>
	/// Renders this camera once into faceCache. Without a Camera component it does nothing.
	/// </summary>
	public void forceFaceCache(){
		Camera faceCamera = GetComponent<Camera>();
		if(faceCamera == null){
			return;
		}
		if(faceCache == null){
			faceCache = new Texture2D(cacheSize, cacheSize, TextureFormat.ARGB32, false);
		}
		// A new render texture is made for each call and destroyed after the pixels are copied.
		faceCamera.targetTexture = new RenderTexture(cacheSize, cacheSize, 24);
		faceCamera.Render();
		RenderTexture.active = faceCamera.targetTexture;
		// ReadPixels reads from the active render texture, so the camera's texture must be made
		// active first.
		faceCache.ReadPixels(new Rect(0, 0, cacheSize, cacheSize), 0, 0);
		faceCache.Apply(false, false);
		// Cleared so that later reads do not hit the destroyed texture.
		RenderTexture.active = null;
		Destroy(faceCamera.targetTexture);
		faceCamera.targetTexture = null;
	}
}
