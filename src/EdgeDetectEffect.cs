using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Edge Detection (Color)")]
public class EdgeDetectEffect : ImageEffectBase {
	public float threshold = 0.2f;
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		// The property name must match the shader's spelling exactly; the shader receives the
		// squared threshold.
		material.SetFloat ("_Treshold", threshold * threshold); // pass threshold squared into the shader

		Graphics.Blit (source, destination, material); // copies source to destination, using the material to run the shader
	}
}
