/*
 * Picks a quality level in Awake, optionally forcing Low, and passes it to the ShaderManager as
 * the shaders' maximum LOD; the instance then becomes DefaultController.
 */
using UnityEngine;

[ExecuteInEditMode]
public class QualitySettingsController : MonoBehaviour
{
	public enum Quality{
		/// <summary>
		/// Each value is the number passed to ShaderManager as the maximum shader LOD.
		/// </summary>
		Low = 200,
		Medium = 250,
		High = 300
	}

	[SerializeField]
	private ShaderManager shaderManager;
	public static QualitySettingsController DefaultController;

	public bool AutoChoseQualityOnStart = true;
	public Quality CurrentQuality = Quality.High;

	private Quality currentQuality = Quality.High;

	void Awake() {
		if (AutoChoseQualityOnStart){
			AutoDetectQuality ();
		}
		ApplyAndSetQuality (CurrentQuality);
		DefaultController = this;
	}

	public void Start()
	{
	}

	public bool SupportDynamicShadows()
	{
		// True for Medium and High, since the comparison uses the enum's numeric values.
		return CurrentQuality > Quality.Low;
	}

	private void AutoDetectQuality(){
		// For now force the quality to LOW
		Debug.Log("Quality set to 'Low' (current default for all Android)");
		CurrentQuality = Quality.Low;
	}
	private void ApplyAndSetQuality(Quality newQuality){
		this.currentQuality = newQuality;
		this.shaderManager.setMaximumLODValue((int)newQuality);
	}
}
