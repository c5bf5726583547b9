/*
 * Applies a maximum LOD to every non-null shader in its serialized list and logs each one; Unity
 * then skips subshaders above that LOD.
 */
using UnityEngine;

public class ShaderManager : MonoBehaviour
{
	[SerializeField]
	private Shader[] shaders;

	void Awake() {
	}

	public void setMaximumLODValue(int maximumLOD){
		if (this.shaders != null) {
			foreach (Shader shader in this.shaders) {
				if (shader != null) {
					shader.maximumLOD = maximumLOD;
					Debug.Log("Settings quality " + maximumLOD + " for shader "+shader.name);
				}
			}
		}
	}
}
