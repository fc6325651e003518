/*
 * Handles money pickups that the player's character controller touches. Loose money spins and adds
 * cash through MainGameUIManager, then is destroyed. A stack adds stack cash, starts
 * SpawnPointLogic's regeneration coroutine, hides its children and is destroyed fifteen seconds
 * later.
 */
using System.Collections;
using Opsive.ThirdPersonController;
using UnityEngine;

public class MoneyLogic : MonoBehaviour
{
    /// <summary>
    /// Makes sure cash is added only once, since a stack stays alive after pickup and later
    /// collisions would add cash again.
    /// </summary>
    private bool moneyAdded;

    public bool isStackOfCash;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!isStackOfCash)
        {
            transform.Rotate(0, 2.0f, 0);
        }
        
    }

    void OnCollisionEnter(Collision other)
    {
        if (!moneyAdded)
            
        {
            if (other.gameObject.GetComponentInParent<RigidbodyCharacterController>())
            {
                if (!isStackOfCash)
                {
                    var manager = GameObject.Find("ScriptManager");
                    manager.GetComponent<MainGameUIManager>().UpdateCash();
                    moneyAdded = true;
                    Destroy(gameObject);
                }
                else if (isStackOfCash)
                {
                    var manager = GameObject.Find("ScriptManager");
                    manager.GetComponent<MainGameUIManager>().UpdateStackCash();
                    moneyAdded = true;
                    // Started on this component, so it would stop if this object were destroyed;
                    // the stack is therefore only hidden at first.
                    StartCoroutine(manager.GetComponent<SpawnPointLogic>().GenerateStackOfCash(transform));
                    
                    //disable all children 
                    foreach (Transform child in transform)
                    {
                        child.GetComponent<MeshRenderer>().enabled = false;
                    }

                    StartCoroutine(DestroyObject());
                }
            }
        }
    }

    IEnumerator DestroyObject()
    {
        yield return new WaitForSeconds(15);
        Destroy(gameObject);
    }
}
