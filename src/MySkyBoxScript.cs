/*
 * Spins this object around its Y axis without end at rotationSpeed, with linear easing, using
 * iTween.
 */
using UnityEngine;

public class MySkyBoxScript : MonoBehaviour
{
    public float rotationSpeed = 1;
    
    void Start()
    {
        iTween.RotateBy(gameObject, iTween.Hash("amount", new Vector3(0, -1, 0), "speed", rotationSpeed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
    }
}
