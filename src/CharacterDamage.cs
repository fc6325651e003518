/*
 * Deducts health from this object's CharacterHealth when trigger colliders enter it, using
 * bulletDamage or punchDamage depending on what entered.
 */
using UnityEngine;
using Opsive.ThirdPersonController;

public class CharacterDamage : MonoBehaviour
{

    public int punchDamage;
    public int bulletDamage;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.name == "bullet_normal(Clone)")
        {

            // Passes this object's own position and Vector3.zero rather than anything taken from
            // the collider.
            GetComponent<CharacterHealth>().Damage(bulletDamage, transform.position, Vector3.zero);

        }

        // Checked separately from the bullet case, so a collider matching both applies both
        // amounts.
        if (other.gameObject.tag == "Hands" && other.GetComponentInParent<CivilianLogic>())
        {

            GetComponent<CharacterHealth>().Damage(punchDamage, transform.position, Vector3.zero);

        }

    }

}
