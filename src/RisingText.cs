using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class RisingText : MonoBehaviour
{
    public Color color = Color.white;

    // These defaults rise 1 unit per second and fade out in 2 seconds, because alpha starts at
    // 1 and loses 0.5 each second; setup replaces them.
    private Vector3 crds_delta = new Vector3(0,1,0);

    private float alpha;
    private float life_loss = 0.5f;

    private Camera cam;

    /// <summary>
    /// Shows the points, fades over the given duration and rises at the given speed.
    /// </summary>
    public void setup(int points, float duration, float rise_speed)
    {
        GetComponent<TextMesh>().text = points.ToString();
        // For example, a duration of 2 gives a loss of 0.5 alpha per second, so the text vanishes
        // after 2 seconds.
        life_loss = 1.0f / duration;
        crds_delta = new Vector3(0.0f, rise_speed, 0.0f);
    }

    // Use this for initialization
    void Start()
    {
        alpha = 1.0f;
        cam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(crds_delta * Time.deltaTime);

        alpha -= Time.deltaTime * life_loss;

        GetComponent<MeshRenderer>().material.color = new Color(color.r, color.g, color.b, alpha);

        // The object is destroyed once it is fully transparent, so every rising text removes
        // itself.
        if (alpha <= 0)
        {
            Destroy(gameObject);
        }

        //And make text face the player camera...
        transform.LookAt(cam.transform.position);
        // Copying the camera rotation replaces the LookAt result, keeping the text parallel to the
        // view instead of turned toward it.
        transform.rotation = cam.transform.rotation;
    }
}
