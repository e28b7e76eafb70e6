/*
 * Pulses the Image on this GameObject: a coroutine started in Start waits 5 s, raises its alpha
 * from 0 toward 0.85 in steps of 0.05 every 0.04 s, holds for 0.8 s, lowers the alpha again, and
 * repeats forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangeMenuBackground : MonoBehaviour {

	private Image imageBackground;

	// Use this for initialization
	void Start () {
		imageBackground = GetComponent <Image>();
		// WaitForSeconds runs on scaled time, so a timeScale left at 0 by an earlier scene would
		// stall every wait in Changer.
		Time.timeScale = 1;
		StartCoroutine (Changer());
	}

	IEnumerator Changer(){
		bool isFirst = true;
		Color colorForTransparency = new Color (255,255,255);
		WaitForSeconds myShortWaitTime = new WaitForSeconds (0.04f);
		WaitForSeconds myDisabledWaitTime = new WaitForSeconds (5f);
		WaitForSeconds myEnabledWaitTime = new WaitForSeconds (0.8f);

		float maxAlpha = 0.85f;

		do {
			if (isFirst) {
				yield return myDisabledWaitTime;
				for (float i = 0f; i < maxAlpha; i = i+0.05f) {
					//alpha-Wert
					colorForTransparency.a = i;
					imageBackground.color = colorForTransparency;
					yield return  myShortWaitTime; 
				}
				yield return myEnabledWaitTime;
			} else  {
				for (float i = maxAlpha; i > 0f; i = i-0.05f) {
					//alpha-Wert
					colorForTransparency.a = i;
					imageBackground.color = colorForTransparency;
					yield return  myShortWaitTime; 
				}
			}
			isFirst = !isFirst;
		} while (true);
	}
}
