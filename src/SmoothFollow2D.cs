using UnityEngine;

/// <summary>
/// While enabled, the camera smoothly follows the sheep up and down; disabled, it stays where it is.
/// </summary>
public class SmoothFollow2D : MonoBehaviour
{
    public float smoothing = 5f;

    private Transform target;
    private float offsetY;

    void OnEnable()
    {
        // The height difference at the moment following starts is kept while following.
        target = GameObject.FindGameObjectWithTag("Player").transform;
        offsetY = transform.position.y - target.position.y;
    }

    void LateUpdate()
    {
        Vector3 position = transform.position;
        position.y = Mathf.Lerp(position.y, target.position.y + offsetY, smoothing * Time.deltaTime);
        transform.position = position;
    }
}
