using Opsive.ThirdPersonController;
using UnityEngine;

public class RagdollHandler : MonoBehaviour
{
    private Component[] rigidbodies;
    private Component[] boxColliders;
    private Component[] capsuleColliders;

    // Start is called before the first frame update
    void Start()
    {
        //disable ragdoll
        DisableRagdoll();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Kinematic bodies and trigger colliders keep the limbs from simulating or pushing anything
    /// while the character is animated.
    /// </summary>
    public void DisableRagdoll()
    {
        //get all components of ragdoll
        rigidbodies = GetComponentsInChildren<Rigidbody>();
        boxColliders = GetComponentsInChildren<BoxCollider>();
        capsuleColliders = GetComponentsInChildren<CapsuleCollider>();

        foreach (Rigidbody rigidbody in rigidbodies)
        {
            rigidbody.isKinematic = true;
        }

        foreach (BoxCollider boxCollider in boxColliders)
        {
            boxCollider.isTrigger = true;
        }

        foreach (CapsuleCollider capsuleCollider in capsuleColliders)
        {
            capsuleCollider.isTrigger = true;
        }
    }

    /// <summary>
    /// Relies on DisableRagdoll having run first, because the collider arrays cached there are
    /// reused below.
    /// </summary>
    public void EnableRagdoll()
    {
        // Animation and CivilianLogic must both exist on this object, or this throws.
        GetComponent<Animation>().enabled = false;
        GetComponent<CivilianLogic>().enabled = false;

        //Disable movement
        if (GetComponent<SWS.splineMove>())
        {
            GetComponent<SWS.splineMove>().enabled = false;
        }

        //disable collider so that player can not shake the body off his car
        Destroy(GetComponent<BoxCollider>());

        //enable ragdoll
        rigidbodies = GetComponentsInChildren<Rigidbody>();

        // The colliders reset below include the root BoxCollider; Destroy only removes it at the
        // end of the frame.
        foreach (Rigidbody rigidbody in rigidbodies)
        {
            rigidbody.isKinematic = false;
        }

        foreach (CapsuleCollider capsuleCollider in capsuleColliders)
        {
            capsuleCollider.isTrigger = false;
        }

        foreach (BoxCollider boxCollider in boxColliders)
        {
            boxCollider.isTrigger = false;
        }

        //remove the body 
        StartCoroutine(GetComponent<CivilianLogic>().RemoveBody());
    }
}
