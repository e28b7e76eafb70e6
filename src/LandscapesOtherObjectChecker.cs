/*
 * Destroys whatever stays in contact with this collider if it is tagged Obstacle; if it is an
 * untagged object whose parent is tagged Obstacle, the parent is removed instead. After the first
 * NullReferenceException, for instance from an untagged object with no parent, the checks stop for
 * this component's lifetime.
 */
using UnityEngine;

public class LandscapesOtherObjectChecker : MonoBehaviour
{
    private bool nullReferenceExceptionAlreadyThrown = false;


    void OnCollisionStay2D(Collision2D other)
    {
        if (!nullReferenceExceptionAlreadyThrown)
        {
            try
            {
                if (other.gameObject.CompareTag("Obstacle"))
                {
                    Destroy(other.gameObject);
                }
                    //Für hohes Gras
                //Aufgrund des Collider-Generating muss der Collider einen untergeordneten Collider generieren und 
                //den übergeordneten auf Inactive setzen
                else if (other.gameObject.CompareTag("Untagged") && other.gameObject.transform.parent.CompareTag("Obstacle"))
                {
                    Destroy(other.gameObject.transform.parent.gameObject);
                }
            }
            catch (System.NullReferenceException)
            {
                nullReferenceExceptionAlreadyThrown = true;
                Debug.Log("NullReferenceException in LandscapesOtherObjectChecker");
            }
        }
        
    }
}
