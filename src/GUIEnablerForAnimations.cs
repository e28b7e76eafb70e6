/*
 * Caches the hunger images, the jump button and a Bush object below the parent's DoneTrigger, then
 * disables itself in Start, so Update only runs once something enables the component again. Each
 * Update then applies the public flags. The images can only be switched on here, while the button
 * and the bush follow their flags both ways.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIEnablerForAnimations : MonoBehaviour
{

	private Image hungerLevelContainer;
	private Image hungerLevelImage;
	private GameObject invisibleJumpButton;
	private GameObject bushObstacle;

	//Set in the Inspector
	public bool enableImages = false;
	public bool enableButton = true;
	public bool enableBushObstacle = true;

	// Use this for initialization
	void Start ()
	{
		hungerLevelContainer = GameObject.Find ("HungerLevelContainer").GetComponent<Image> ();
		hungerLevelImage = GameObject.Find ("HungerLevelImage").GetComponent<Image> ();
		invisibleJumpButton = GameObject.Find ("invisibleJumpButton");
		// Transform lookups return null for a missing child, so a missing DoneTrigger makes this
		// line throw rather than leave the field null.
		bushObstacle = gameObject.transform.parent.FindChild ("DoneTrigger").FindChild ("Bush").gameObject;
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (enableImages) {
			hungerLevelContainer.enabled = true;
			hungerLevelImage.enabled = true;
		}
		invisibleJumpButton.SetActive (enableButton);
		if (bushObstacle != null) {
			bushObstacle.SetActive (enableBushObstacle);
		}
	}
}
