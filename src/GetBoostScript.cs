/*
 * Boost pickup: the first time a Player-tagged collider touches it, it plays its sound, hides its
 * mesh, and destroys the parent's ParticleSystem child and its own Sprite child. It then sets
 * hasBoost on the GameController and destroys itself after 3 s.
 */
using UnityEngine;

public class GetBoostScript : MonoBehaviour {

	private AudioSource getBoostSound;
	private MeshRenderer meshRenderer;
	private GameObject myParticleSystem;
	private GameObject sprite;
	private bool alreadyCollected;

	void Start () {
		getBoostSound = GetComponent<AudioSource>();
		meshRenderer = GetComponent<MeshRenderer>();
		// The ParticleSystem is found under the parent, not under this object.
		myParticleSystem = transform.parent.FindChild ("ParticleSystem").gameObject;
		sprite = transform.FindChild ("Sprite").gameObject;
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.tag.Equals ("Player") && !alreadyCollected) {
			alreadyCollected = true;
			getBoostSound.Play ();
			meshRenderer.enabled = false;
			Destroy (myParticleSystem);
			Destroy (sprite);
			GameObject.Find ("GameController").GetComponent <GameControllerScript> ().hasBoost = true; 
			Destroy (gameObject, 3.0f); //wird schon nach langem nicht mehr angezeigt für Objekte außerhalb der Camera
		}
	}
}
