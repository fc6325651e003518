/*
 * Drives a trigger zone on a child of an attacker whose parent holds a CivilianLogic. It sets the
 * inAttackRange, shouldShoot and shouldPunch flags that CivilianLogic.Update reads each frame.
 * Punch zones change those flags only on trigger enter and exit. Shoot zones also recheck a
 * 20-unit distance to the current target every frame and turn the parent toward it. Triggers can
 * swap the target to whatever root entered, and Update falls back to the object named Doug when
 * that target is destroyed.
 */
using UnityEngine;


public class AttackRangeLogic : MonoBehaviour
{
	/// <summary>
	/// Inspector flags that choose which behaviour this zone runs; a zone with neither set reacts
	/// to nothing.
	/// </summary>
	public bool isPunchRangeObject, isShootRangeObject;

	private GameObject player;

	private bool shouldLookAt, animationPlaying;
	/// <summary>
	/// CivilianLogic sets this true when a bullet hits the parent swat, which stops the branches
	/// below from resetting the pose to rifle_idle over its death animation.
	/// </summary>
	[HideInInspector]
	public bool animationCheck;

	void Start ()
	{
		player = GameObject.Find("Doug");
	}

	void Update ()
	{
		// A target that is gone, such as a driven car removed after Doug left it, gives way to Doug.
		if(player == null)
		{
			player = GameObject.Find("Doug");
		}

		if(shouldLookAt == true)
		{
			// Rotates the whole parent rather than this zone, so the attacker's body faces the
			// target.
			transform.parent.LookAt(player.transform);
		}

		if(isShootRangeObject == true)
		{
			// A target without the character controller, such as a driven car, cannot die.
			if(player.GetComponent<Opsive.ThirdPersonController.RigidbodyCharacterController>() == null || player.GetComponent<Opsive.ThirdPersonController.RigidbodyCharacterController>().isDead == false)
			{
				// A distance of exactly 20 satisfies neither branch, so the flags keep their last
				// values there; beyond 20 they are reset only while animationCheck is false.
				if((Vector3.Distance(transform.position, player.transform.position) < 20f))
				{
					shouldLookAt = true;
					GetComponentInParent<CivilianLogic>().shouldShoot = true;
					transform.parent.GetComponent<CivilianLogic>().inAttackRange = true;
				}
				else if((Vector3.Distance(transform.position, player.transform.position) > 20f) && animationCheck == false)
				{
					animationPlaying = false;
					transform.parent.GetComponent<CivilianLogic>().inAttackRange = false;
					transform.parent.GetComponent<CivilianLogic>().shouldShoot = false;
					if(animationPlaying == false)
					{
						PlayAnimation();
					}
				}
			}
			else if(animationCheck == false)
			{
				animationPlaying = false;
				transform.parent.GetComponent<CivilianLogic>().inAttackRange = false;
				transform.parent.GetComponent<CivilianLogic>().shouldShoot = false;
				if(animationPlaying == false)
				{
					PlayAnimation();
				}
			}
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		if((isPunchRangeObject == true) && other.gameObject.transform.root.tag == "Player")
		{
			transform.parent.GetComponent<CivilianLogic>().inAttackRange = true;
		}

		if(isShootRangeObject == true)
		{
			if(other.gameObject.transform.root.tag == "Player" || other.gameObject.tag == "Collider")
			{
				// The root of whatever entered becomes the target, so an object tagged Collider
				// replaces Doug until it is destroyed.
				player = other.transform.root.gameObject;
				shouldLookAt = true;
				GetComponentInParent<CivilianLogic>().shouldShoot = true;
				transform.parent.GetComponent<CivilianLogic>().inAttackRange = true;
			}
		}
	}

  public void OnTriggerExit(Collider other)
	{
		if((isPunchRangeObject == true) && other.gameObject.transform.root.tag == "Player")
		{
			transform.parent.GetComponent<CivilianLogic>().inAttackRange = false;
			transform.parent.GetComponent<CivilianLogic>().shouldPunch = false;
			
			// Only path-following walkers resume their route and walking loop, undoing the pause
			// CivilianLogic applied when they were punched.
			if(transform.parent.GetComponent<SWS.splineMove>())
			{
				transform.parent.GetComponent<Animation>().CrossFade("walking_inPlace", 0.5f);
				transform.parent.GetComponent<SWS.splineMove>().Resume();
			}
		}

		if(isShootRangeObject == true)
		{
			if(other.gameObject.transform.root.tag == "Player" || other.gameObject.tag == "Collider")
			{
				transform.parent.GetComponent<CivilianLogic>().inAttackRange = false;
				transform.parent.GetComponent<CivilianLogic>().shouldShoot = false;
				transform.parent.GetComponent<Animation>().CrossFade("rifle_idle", 1f);
			}
		}
	}

	/// <summary>
	/// Crossfades the parent to rifle_idle over one second; Update calls it every frame that an
	/// out-of-range or dead-target branch runs.
	/// </summary>
	public void PlayAnimation()
	{
		transform.parent.GetComponent<Animation>().CrossFade("rifle_idle", 1f);
		animationPlaying = true;
	}
}
