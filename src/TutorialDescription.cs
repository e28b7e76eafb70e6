using UnityEngine;

/// <summary>
/// TutorialShowDescription sends this text to the pop-up. SetHealthForObstacleTutorial replaces it
/// on retries.
/// </summary>
public class TutorialDescription : MonoBehaviour {

	//this string is loaded in other scripts to show these text instead of current text 
	public string descriptionText;
}
