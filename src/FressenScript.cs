/*
 * Grass pickup: the first time a Player-tagged collider touches it, it plays its sound, adds the
 * health amount read from the GameController at Start, hides its mesh and child sprite, and
 * destroys itself after 3 s.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class FressenScript : MonoBehaviour {

	private int powerValue;
	private AudioSource fressenSound;
	private MeshRenderer meshRenderer;
	private SpriteRenderer sprite;
	private bool alreadyEaten;
	private GameControllerScript gameController;


	void Start () {
		fressenSound = GetComponent<AudioSource>();
		meshRenderer = GetComponent<MeshRenderer>();
		sprite = gameObject.GetComponentInChildren<SpriteRenderer> ();
		gameController = GameObject.Find("GameController").GetComponent<GameControllerScript>();
		powerValue = gameController.powerValueForGrassFressen;
	}


	void OnTriggerEnter2D(Collider2D col){
		if (col.tag.Equals ("Player") && !alreadyEaten) {
			// This is set first so that further contacts during the 3 s delay add no more health.
			alreadyEaten = true;
			fressenSound.Play ();
			gameController.FillHealth (powerValue);
			meshRenderer.enabled = false;
			sprite.enabled = false;
			Destroy (gameObject, 3.0f); //wird schon nach langem nicht mehr angezeigt für Objekte außerhalb der Camera
		}
	}
}
