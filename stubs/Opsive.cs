// Stand-in for Opsive's Third Person Controller: the character controller's flags, the inventory's
// item in hand and the character's health. The controller also carries the game's own death check,
// which offers the respawn once the player is dead.
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public class RigidbodyCharacterController : MonoBehaviour
    {
        public bool isDead, checkedForSpawn, optionSelected;

        void Update()
        {
            if (isDead && !checkedForSpawn)
            {
                // The respawn popup asks $600; with less cash the video popup is offered.
                var ui = GameObject.Find("ScriptManager").GetComponent<MainGameUIManager>();
                if (ui.playerCash >= 600)
                    ui.EnableSpawnPopup();
                else
                    ui.EnableVideoPopup();
            }
        }
    }

    public class Inventory : MonoBehaviour
    {
        public int m_CurrentPrimaryIndex;
    }

    public class CharacterHealth : MonoBehaviour
    {
        public float health = 100f;

        public void Damage(float amount, Vector3 position, Vector3 force)
        {
            health -= amount;
            if (health <= 0)
                GetComponent<RigidbodyCharacterController>().isDead = true;
        }
    }
}
