/*
 * Fills the level with civilians and traffic cars that follow SWS spline paths, and adds single
 * civilians, cars, SWAT units and cash stacks on request. Start runs SetSpawnPoints before the
 * initial spawns, so spawnPoints holds the children of spawnPointObject before addCivilian reads
 * it. Each spawn looks up its path and start waypoint by the spawn point's name, then configures
 * its splineMove before calling StartMove. addCivilian and AddCar pick the spawn point nearest
 * mainPlayer, so new people and cars appear close to the player.
 */
using UnityEngine;
using System.Collections;
using SWS;

public class SpawnPointLogic : MonoBehaviour {

	[Header("People Declarations")]
	public GameObject spawnPointObject;
	public GameObject[] startingSpawnPoints;
	public GameObject[] spawnPoints;
	/// <summary>
	/// minDistance and toInstantiate hold the running best of the nearest-point search in
	/// addCivilian, and carMinDistance and carToInstantiate play the same part in AddCar.
	/// </summary>
	float minDistance;
	public GameObject mainPlayer;
	GameObject toInstantiate;
	public GameObject[] civilian;
	public GameObject swat;
	public PathManager path;
	public Transform people;

	[Header("Cars Declarations")]
	public GameObject carSpawnPointObject;
	public GameObject[] carSpawnPoints;
	float carMinDistance;
	GameObject carToInstantiate;
	public GameObject[] car;
	public PathManager carPath1;
	public PathManager carPath2;
	public GameObject carParent;

	[Header("Cash Declarations")]
	public GameObject stackOfCash;
	public GameObject castStackParent;
	/// <summary>
	/// Shared by every running GenerateStackOfCash coroutine; how overlapping calls resolve is
	/// traced there.
	/// </summary>
	bool cashGenerated;

	void Start ()
	{
		SetSpawnPoints ();
		SpawnCivilians ();
		SpawnCars ();
	}

	void Update ()
	{

	}

	public void addCivilian ()
	{		
		// Any spawn point closer than int.MaxValue units beats this starting value, so the first
		// point seeds the search.
		minDistance = int.MaxValue;
		int toInstantiateIndex = 0;

		for (int i = 0; i < spawnPoints.Length; i++) {
			// The strict < keeps the earliest of equally near points, so distances 12, 5, 5 select
			// index 1. With an empty array nothing is picked, and toInstantiate keeps its previous
			// value.
			if (Vector3.Distance (mainPlayer.transform.position, spawnPoints [i].transform.position) < minDistance) {
				minDistance = Vector3.Distance (mainPlayer.transform.position, spawnPoints [i].transform.position);
				toInstantiate = spawnPoints [i];
				toInstantiateIndex = i;
			} else {
				continue;
			}
		}
		// The civilian prefab is drawn at random, and the int overload of Random.Range excludes
		// civilian.Length, so every index from 0 to Length - 1 is reachable.
		GameObject spawnedCivilian = Instantiate (civilian [Random.Range (0, civilian.Length)], toInstantiate.transform.position, toInstantiate.transform.rotation);
		spawnedCivilian.GetComponent<splineMove> ().pathContainer = path;
		// The start waypoint comes from the chosen point's name, so the spawn point children must
		// keep their SpawnPoint_N names for the table to match.
		spawnedCivilian.GetComponent<splineMove> ().startPoint = GetCivilianStartPoint (spawnPoints [toInstantiateIndex].name);
		spawnedCivilian.GetComponent<splineMove> ().moveToPath = true;
		// pathContainer, startPoint and moveToPath are all set before StartMove, so the mover
		// begins on the right path and waypoint.
		spawnedCivilian.GetComponent<splineMove> ().StartMove (); 
		spawnedCivilian.transform.parent = people;
	}

	public void SpawnCivilians ()
	{
		// Fills every starting spawn point once, using the same setup that addCivilian applies to
		// a single nearest point.
		for (int i = 0; i < startingSpawnPoints.Length; i++) {
			GameObject spawnedCivilian = Instantiate (civilian [Random.Range (0, civilian.Length)], startingSpawnPoints [i].transform.position, startingSpawnPoints [i].transform.rotation);
			spawnedCivilian.GetComponent<splineMove> ().pathContainer = path;
			spawnedCivilian.GetComponent<splineMove> ().startPoint = GetCivilianStartPoint (startingSpawnPoints [i].name);
			spawnedCivilian.GetComponent<splineMove> ().moveToPath = true;
			spawnedCivilian.GetComponent<splineMove> ().StartMove (); 
			spawnedCivilian.transform.parent = people;
		}
	}

	/// <summary>
	/// Maps a civilian spawn point name to a waypoint index on path. Several names share an index;
	/// for example SpawnPoint_12 to 14 all give 108. Any unmatched name returns 0, the same as
	/// SpawnPoint_34.
	/// </summary>
	public int GetCivilianStartPoint (string pointName)
	{
		int temp = 0;
		if (pointName == "SpawnPoint_1") {
			temp = 43;
		} else if (pointName == "SpawnPoint_2") {
			temp = 46;
		} else if (pointName == "SpawnPoint_3") {
			temp = 47;
		} else if (pointName == "SpawnPoint_4") {
			temp = 50;
		} else if (pointName == "SpawnPoint_5") {
			temp = 41;
		} else if (pointName == "SpawnPoint_6") {
			temp = 39;
		} else if (pointName == "SpawnPoint_7") {
			temp = 35;
		} else if (pointName == "SpawnPoint_8") {
			temp = 31;
		} else if (pointName == "SpawnPoint_9") {
			temp = 125;
		} else if (pointName == "SpawnPoint_10") {
			temp = 116;
		} else if (pointName == "SpawnPoint_11") {
			temp = 111;
		} else if (pointName == "SpawnPoint_12") {
			temp = 108;
		} else if (pointName == "SpawnPoint_13") {
			temp = 108;
		} else if (pointName == "SpawnPoint_14") {
			temp = 108;
		} else if (pointName == "SpawnPoint_15") {
			temp = 54;
		} else if (pointName == "SpawnPoint_16") {
			temp = 96;
		} else if (pointName == "SpawnPoint_17") {
			temp = 125;
		} else if (pointName == "SpawnPoint_18") {
			temp = 131;
		} else if (pointName == "SpawnPoint_19") {
			temp = 130;
		} else if (pointName == "SpawnPoint_20") {
			temp = 86;
		} else if (pointName == "SpawnPoint_21") {
			temp = 71;
		} else if (pointName == "SpawnPoint_22") {
			temp = 66;
		} else if (pointName == "SpawnPoint_23") {
			temp = 86;
		} else if (pointName == "SpawnPoint_24") {
			temp = 89;
		} else if (pointName == "SpawnPoint_25") {
			temp = 137;
		} else if (pointName == "SpawnPoint_26") {
			temp = 159;
		} else if (pointName == "SpawnPoint_27") {
			temp = 149;
		} else if (pointName == "SpawnPoint_28") {
			temp = 149;
		} else if (pointName == "SpawnPoint_29") {
			temp = 152;
		} else if (pointName == "SpawnPoint_30") {
			temp = 17;
		} else if (pointName == "SpawnPoint_31") {
			temp = 12;
		} else if (pointName == "SpawnPoint_32") {
			temp = 10;
		} else if (pointName == "SpawnPoint_33") {
			temp = 8;
		} else if (pointName == "SpawnPoint_34") {
			temp = 0;
		} else if (pointName == "SpawnPoint_35") {
			temp = 1;
		} else if (pointName == "SpawnPoint_36") {
			temp = 5;
		} else if (pointName == "SpawnPoint_37") {
			temp = 133;
		} else if (pointName == "SpawnPoint_38") {
			temp = 129;
		} else if (pointName == "SpawnPoint_39") {
			temp = 125;
		} else if (pointName == "SpawnPoint_40") {
			temp = 122;
		} else if (pointName == "SpawnPoint_41") {
			temp = 136;
		} else if (pointName == "SpawnPoint_42") {
			temp = 15;
		} else if (pointName == "SpawnPoint_43") {
			temp = 34;
		} else if (pointName == "SpawnPoint_44") {
			temp = 86;
		} else if (pointName == "SpawnPoint_45") {
			temp = 142;
		} else if (pointName == "SpawnPoint_46") {
			temp = 116;
		} else if (pointName == "SpawnPoint_47") {
			temp = 37;
		} else if (pointName == "SpawnPoint_48") {
			temp = 77;
		} else if (pointName == "SpawnPoint_49") {
			temp = 78;
		} else if (pointName == "SpawnPoint_50") {
			temp = 113;
		} else if (pointName == "SpawnPoint_51") {
			temp = 102;
		} else if (pointName == "SpawnPoint_52") {
			temp = 106;
		} else if (pointName == "SpawnPoint_53") {
			temp = 69;
		} else if (pointName == "SpawnPoint_54") {
			temp = 154;
		} else if (pointName == "SpawnPoint_55") {
			temp = 106;
		} else if (pointName == "SpawnPoint_56") {
			temp = 58;
		} else if (pointName == "SpawnPoint_57") {
			temp = 57;
		} else if (pointName == "SpawnPoint_58") {
			temp = 66;
		} else if (pointName == "SpawnPoint_59") {
			temp = 156;
		} else if (pointName == "SpawnPoint_60") {
			temp = 7;
		} else if (pointName == "SpawnPoint_61") {
			temp = 73;
		} else if (pointName == "SpawnPoint_62") {
			temp = 73;
		} else if (pointName == "SpawnPoint_63") {
			temp = 71;
		} else if (pointName == "SpawnPoint_64") {
			temp = 62;
		} else if (pointName == "SpawnPoint_65") {
			temp = 62;
		} else if (pointName == "SpawnPoint_66") {
			temp = 67;
		} else if (pointName == "SpawnPoint_67") {
			temp = 157;
		}
		return temp;
	}

	/// <summary>
	/// Copies child i of spawnPointObject into slot i, so that object needs at least
	/// spawnPoints.Length children. The array length itself comes from the Inspector and is not
	/// changed here.
	/// </summary>
	public void SetSpawnPoints ()
	{
		for (int i = 0; i < spawnPoints.Length; i++) {
			spawnPoints [i] = spawnPointObject.transform.GetChild (i).gameObject;
		}
	}

	/// <summary>
	/// Called from MainGameUIManager.CarEnterButtonPressed. Unlike spawnPoints, carSpawnPoints is
	/// never refilled in this class, so its entries are used as assigned in the Inspector.
	/// </summary>
	public void AddCar ()
	{
		carMinDistance = int.MaxValue;
		int toInstantiateIndex = 0;

		for (int i = 0; i < carSpawnPoints.Length; i++) {
			// Same nearest-point search as addCivilian, with the same behaviour on ties and on an
			// empty array.
			if (Vector3.Distance (mainPlayer.transform.position, carSpawnPoints [i].transform.position) < carMinDistance) {
				carMinDistance = Vector3.Distance (mainPlayer.transform.position, carSpawnPoints [i].transform.position);
				carToInstantiate = carSpawnPoints [i];
				toInstantiateIndex = i;
			} else {
				continue;
			}
		}
		GameObject spawnedCar = Instantiate (car [Random.Range (0, car.Length)], carToInstantiate.transform.position, carToInstantiate.transform.rotation);
		// Both the path and the start waypoint come from the chosen point's name: SpawnPoint_9
		// gives carPath2 with waypoint 29, and SpawnPoint_2 gives carPath1 with waypoint 22.
		spawnedCar.GetComponent<splineMove> ().pathContainer = GetCarPath (carSpawnPoints [toInstantiateIndex].name);
		spawnedCar.GetComponent<splineMove> ().startPoint = GetCarStartingPoint (carSpawnPoints [toInstantiateIndex].name);
		spawnedCar.GetComponent<splineMove> ().moveToPath = true;
		spawnedCar.GetComponent<splineMove> ().StartMove (); 
		spawnedCar.transform.parent = carParent.transform;
	}

	/// <summary>
	/// SpawnPoint_1 to 4 select carPath1 and SpawnPoint_5 to 15 select carPath2. Any other name
	/// falls back to carPath1.
	/// </summary>
	public PathManager GetCarPath (string pointName)
	{
		PathManager temp = carPath1;
		if (pointName == "SpawnPoint_1" || pointName == "SpawnPoint_2" || pointName == "SpawnPoint_3" || pointName == "SpawnPoint_4") {
			temp = carPath1;
		} else if (pointName == "SpawnPoint_5" || pointName == "SpawnPoint_6" || pointName == "SpawnPoint_7" || pointName == "SpawnPoint_8" || pointName == "SpawnPoint_9" || pointName == "SpawnPoint_10" || pointName == "SpawnPoint_11" || pointName == "SpawnPoint_12" || pointName == "SpawnPoint_13" || pointName == "SpawnPoint_14" || pointName == "SpawnPoint_15") {
			temp = carPath2;
		}
		return temp;
	}

	/// <summary>
	/// Gives the waypoint index on the path that GetCarPath picks for the same name. Names outside
	/// SpawnPoint_1 to 15 return 0.
	/// </summary>
	public int GetCarStartingPoint (string pointName)
	{
		int temp = 0;
		if (pointName == "SpawnPoint_1") {
			temp = 5;
		} else if (pointName == "SpawnPoint_2") {
			temp = 22;
		} else if (pointName == "SpawnPoint_3") {
			temp = 54;
		} else if (pointName == "SpawnPoint_4") {
			temp = 40;
		} else if (pointName == "SpawnPoint_5") {
			temp = 55;
		} else if (pointName == "SpawnPoint_6") {
			temp = 81;
		} else if (pointName == "SpawnPoint_7") {
			temp = 74;
		} else if (pointName == "SpawnPoint_8") {
			temp = 43;
		} else if (pointName == "SpawnPoint_9") {
			temp = 29;
		} else if (pointName == "SpawnPoint_10") {
			temp = 91;
		} else if (pointName == "SpawnPoint_11") {
			temp = 99;
		} else if (pointName == "SpawnPoint_12") {
			temp = 104;
		} else if (pointName == "SpawnPoint_13") {
			temp = 24;
		} else if (pointName == "SpawnPoint_14") {
			temp = 30;
		} else if (pointName == "SpawnPoint_15") {
			temp = 14;
		}
		return temp;
	}

	/// <summary>
	/// Like AddCar, each initial car walks to its start waypoint and starts moving.
	/// </summary>
	public void SpawnCars ()
	{
		for (int i = 0; i < carSpawnPoints.Length; i++) {
			GameObject spawnedCar = Instantiate (car [Random.Range (0, car.Length)], carSpawnPoints [i].transform.position, carSpawnPoints [i].transform.rotation);
			spawnedCar.GetComponent<splineMove> ().pathContainer = GetCarPath (carSpawnPoints [i].name);
			spawnedCar.GetComponent<splineMove> ().startPoint = GetCarStartingPoint (carSpawnPoints [i].name);
			spawnedCar.GetComponent<splineMove> ().moveToPath = true;
			spawnedCar.GetComponent<splineMove> ().StartMove (); 
			spawnedCar.transform.parent = carParent.transform;
		}
	}

	/// <summary>
	/// Waits 15 seconds of scaled time, so pausing stretches the wait, then creates one stack at
	/// stackTransform unless another run already did. Each call resets cashGenerated. For runs
	/// started at 0 and 5 seconds, the first makes cash at 15 and sets the flag, and the second
	/// skips at 20. A call started after the first has finished resets the flag and makes its own
	/// stack.
	/// </summary>
	public IEnumerator GenerateStackOfCash (Transform stackTransform)
	{
		cashGenerated = false;
		yield return new WaitForSeconds (15);
		if (!cashGenerated) {		
			MakeCash (stackTransform);
			cashGenerated = true;
		}
	}

	public void MakeCash (Transform cashPosition)
	{
		GameObject generatedCash = Instantiate (stackOfCash, cashPosition.position, cashPosition.rotation);
		generatedCash.transform.parent = castStackParent.transform;
	}

	/// <summary>
	/// Spawns one SWAT unit at spawnPosition and parents it under people alongside the civilians.
	/// </summary>
	public void AddSwat (Transform spawnPosition)
	{
		GameObject spawnedSwat = Instantiate (swat, spawnPosition.position, spawnPosition.rotation);
		spawnedSwat.transform.parent = people.transform;
	}
}
