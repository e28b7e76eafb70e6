/*
 * Only holds ebene and background references; it declares no methods.
 */
using UnityEngine;

public class SpawnDefaultSceneObjects : MonoBehaviour
{

	public GameObject ebene;

	public GameObject background;

	private GameObject tmpEbene;
}
