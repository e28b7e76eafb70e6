/*
 * On Start, reads the shared mesh of the assigned object, stores its vertex count in the public
 * field and logs the count with the object's name.
 */
using UnityEngine;

public class VertexCounter : MonoBehaviour
{
	public GameObject gameObjectToTest;
	public int numberOfVertices;

	// Use this for initialization
	void Start ()
	{
		Mesh mesh = gameObjectToTest.GetComponent<MeshFilter> ().sharedMesh;
		numberOfVertices = mesh.vertexCount;
		Debug.Log ("Vertex Counter: " + gameObjectToTest.name + ":" + mesh.vertexCount);
	}
}
