/*
 * Drives the tutorial speech bubble: it sets the text, fades the parent CanvasGroup's alpha in,
 * holds it and fades it out. popUpCompletelyEnabled is true only between the end of a fade-in and
 * the start of a fade-out. TutorialShowDescription polls it before continuing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialTextScript : MonoBehaviour {
	private Text explanationText;
	private CanvasGroup popUp;
	private SheepControl sheepControl;
	[HideInInspector]
	public bool popUpCompletelyEnabled;

	// Use this for initialization
	void Start () {
		explanationText = GetComponent<Text>();
		sheepControl = GameObject.FindGameObjectWithTag ("Player").GetComponent<SheepControl>();
		popUp = gameObject.transform.parent.gameObject.GetComponent<CanvasGroup>();
		popUp.alpha = 0;
	}

	//public setter with ShowPopUp() Coroutine
	public void SetExplanationText(string text)
	{
		explanationText.text = text;
		StartCoroutine (ShowPopup ());
	}

	//same as above, but with duration instead of feset time
	public IEnumerator SetExplanationTextSynchronously(string text, float duration)
	{
		explanationText.text = text;
		// This returns only after the fade-out, so callers can yield on it to chain texts one
		// after another.
		yield return StartCoroutine (ShowPopup (duration));
	}

	//enables popUp
	public IEnumerator EnablePopUp()
	{
		// Steps of 0.05 with 0.01 s waits make about 21 waits in all; float rounding can leave the
		// last step short of 1, so alpha is set to 1 after the loop.
		for (float i = 0; i <= 1 ; i+= 0.05f)
		{
			popUp.alpha = i;
			yield return new WaitForSeconds(0.01f);
		}
		popUp.alpha = 1;
		popUpCompletelyEnabled = true;
	}

	//disabled popup
	public IEnumerator DisablePopUp()
	{
		popUpCompletelyEnabled = false;
		// The fade starts from the current alpha, so a bubble that is only partly visible reaches
		// zero sooner.
		for (float i = popUp.alpha; i >= 0 ; i-= 0.05f)
		{
			popUp.alpha = i;
			yield return new WaitForSeconds(0.01f);
		}
		popUp.alpha = 0;
	}

	//shows popUp for standard duration
	private IEnumerator ShowPopup()
	{
		yield return StartCoroutine (EnablePopUp ());
		yield return new WaitForSeconds (1.5f);
		yield return StartCoroutine (DisablePopUp ());
	}

	//shows popUp for given duration
	private IEnumerator ShowPopup(float duration)
	{
		yield return StartCoroutine (EnablePopUp ());
		yield return new WaitForSeconds(duration);
		yield return StartCoroutine (DisablePopUp ());
	}
}
