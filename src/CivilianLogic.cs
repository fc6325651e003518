/*
 * Holds health and reactions for a civilian or swat character, chosen by the isCivilian and isSwat
 * Inspector flags. Its trigger handler turns wrist hits, bullets and objects tagged Collider into
 * damage or ragdoll. Update punches or shoots each frame from flags that AttackRangeLogic on a
 * child sets. At zero health, Dead drops money (and a rifle for swat), disables the AttackRange
 * trigger and plays a death animation. It then starts RemoveBody, which waits 20 seconds, reports
 * to SpawnPointLogic and destroys the character.
 */
using System.Collections;
using UnityEngine;

public class CivilianLogic : MonoBehaviour
{

	public bool isCivilian, isSwat;
	[HideInInspector]
	public int health = 100;

	/// <summary>
	/// From 100 health, a punch at 10 takes ten hits to kill, while a single bullet at 100 kills
	/// outright.
	/// </summary>
	private int punchDamage = 10, bulletDamage = 100;

	[HideInInspector]
	public bool shouldPunch, shouldShoot, inAttackRange;
	/// <summary>
	/// punched picks the civilian death animation, isDead blocks further trigger reactions and
	/// repeat deaths, and stopShooting keeps Update from firing after death.
	/// </summary>
	private bool punched, isDead, stopShooting;

	public GameObject rifle, money;


	void Start ()
	{
	}

	void Update ()
	{
		if(shouldPunch == true && inAttackRange == true)
		{
			Punch();
		}

		// Shoot runs on every frame these all hold, crossfading gunplay and asking the child
		// WeaponLauncher to fire.
		if(shouldShoot == true && inAttackRange == true && stopShooting == false)
		{
			Shoot();
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		if(isDead == true)
		{
			return;
		}

		if(isCivilian == true)
		{
			// A wrist hit counts only when the hitter's inventory has primary index 2 selected.
			if(other.gameObject.tag == "Wrist" && other.gameObject.transform.root.GetComponent<Opsive.ThirdPersonController.Inventory>().m_CurrentPrimaryIndex == 2)
			{
				GetComponent<Animation>().CrossFade("taking_punch", 0f);

				// Takes the wrist's x and z with this character's own y, so LookAt turns it only
				// about the vertical axis.
				Vector3 heightCorrection = new Vector3(other.transform.position.x, transform.position.y, other.transform.position.z);
				transform.LookAt(heightCorrection);
				if(gameObject.GetComponent<SWS.splineMove>())
				{
					gameObject.GetComponent<SWS.splineMove>().Pause(300f);
				}
				punched = true;
				// Makes Update punch back for as long as AttackRangeLogic reports the player
				// inside the punch zone.
				shouldPunch = true;
				ApplyDamage(punchDamage);
			}

			if(other.gameObject.name == "Bullet(Clone)")
			{
				if(GetComponent<SWS.splineMove>())
				{
					GetComponent<SWS.splineMove>().Pause(300f);
				}
				ApplyDamage(bulletDamage);
			}

			if(other.gameObject.tag == "Collider")
			{
				GetComponent<RagdollHandler>().EnableRagdoll();
			}
		}

		if(isSwat == true)
		{
			if(other.gameObject.name == "Bullet(Clone)")
			{
				GetComponentInChildren<AttackRangeLogic>().animationCheck = true;
				ApplyDamage(bulletDamage);
			}

			if(other.gameObject.tag == "Collider")
			{
				GetComponent<RagdollHandler>().EnableRagdoll();
			}
		}
	}

	public void Punch()
	{
		GetComponent<Animation>().CrossFade("punching 1", 1f);
	}

	public void Shoot()
	{
		GetComponent<Animation>().CrossFade("gunplay", 0.5f);
		GetComponentInChildren<WeaponLauncher> ().Shoot();
	}

	public void ApplyDamage(int amount)
	{
		health -= amount;
		// Dead runs before isDead is set, and this check keeps later hits that push health further
		// below zero from triggering it again.
		if(health <= 0 && isDead == false)
		{
			Dead();
			isDead = true;
		}
	}

	public void Dead()
	{
		Instantiate(money, new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z), transform.rotation);
		// Removing the sphere collider from each AttackRange child stops its trigger calls, so the
		// body no longer reacts to the player.
		foreach(Transform child in transform)
		{
			if(child.name == "AttackRange")
			{
				Destroy(child.GetComponent<SphereCollider>());
			}
		}

		if(isCivilian == true)
		{
			shouldPunch = false;
			GetComponent<Animation>().Stop();
			if(punched == true)
			{
				GetComponent<Animation>().CrossFade("death", 0f);
			}
			else if(punched == false)
			{
				GetComponent<Animation>().CrossFade("death_from_right", 0f);
			}
		}

		if(isSwat == true)
		{
			stopShooting = true;
			shouldShoot = false;
			GetComponent<Animation>().Stop();
			// Random.Range with ints excludes the upper bound, so n is 0 or 1 and dir is always
			// set.
			int n = Random.Range(0, 2);

			string dir = string.Empty;
			switch(n)
			{
				case 0:
					dir = "death_from_front_headshot";
					break;
				case 1:
					dir = "death_from_back_headshot";
					break;
			}
			GetComponent<Animation>().CrossFade(dir, 0f);
			Instantiate(rifle, transform.position, transform.rotation);
		}

		StartCoroutine(RemoveBody());
	}

	public IEnumerator RemoveBody()
	{
		yield return new WaitForSeconds(20f);
		if(isCivilian == true)
		{
			// The spawner is told before the body is destroyed; a swat passes its own transform.
			GameObject.Find("ScriptManager").GetComponent<SpawnPointLogic>().addCivilian();
		}
		if(isSwat == true)
		{
			GameObject.Find("ScriptManager").GetComponent<SpawnPointLogic>().AddSwat(this.transform);
		}
		Destroy(this.gameObject);
	}

}
