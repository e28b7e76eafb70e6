/*
 * On wake, forces full-screen 800x480 and, in scenes whose name contains Game or Tutorial, stores
 * the child point light's starting color.
 */
using UnityEngine;

public class Settings : MonoBehaviour {
	public Color originalPointLightColor;

	private void Awake()
	{
		//Force the game to play always with 800x480
		Screen.SetResolution(800, 480, true);

		if (Application.loadedLevelName.Contains("Game") || Application.loadedLevelName.Contains("Tutorial"))
		{
			Light pointLight =
				gameObject.transform.FindChild("Point Light 1")
				.GetComponent<Light>();
			originalPointLightColor = pointLight.color;
		}
	}
}
