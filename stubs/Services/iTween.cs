// Small replacement for the iTween tweening library (not served): RotateBy with a linear looping
// ease turns the object about the amount's axis at the given speed in degrees a second, without end.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }
    public enum LoopType { loop }

    Vector3 axis;
    float speed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        Vector3 amount = (Vector3)args["amount"];
        tween.axis = amount * (1 / amount.magnitude);
        tween.speed = System.Convert.ToSingle(args["speed"]);
    }

    void Update()
    {
        transform.Rotate(axis * (speed * Time.deltaTime));
    }
}
