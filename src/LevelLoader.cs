using UnityEngine;

/// <summary>
/// Places the vehicle at the spawn child for the current level and instantiates that level's
/// prefab.
/// </summary>
public class LevelLoader : MonoBehaviour {
	public Transform currentVehicle;
	public Transform vehiclePositions;
	public Transform[] levelsArray = new Transform[10];

	void Awake(){
		// Child order of vehiclePositions must follow level numbers, one child per level.
		currentVehicle.localPosition = new Vector3 (vehiclePositions.GetChild (GameContants.currentLevel).localPosition.x, vehiclePositions.GetChild (GameContants.currentLevel).localPosition.y, vehiclePositions.GetChild (GameContants.currentLevel).localPosition.z);
		currentVehicle.localEulerAngles = new Vector3 (vehiclePositions.GetChild (GameContants.currentLevel).localEulerAngles.x, vehiclePositions.GetChild (GameContants.currentLevel).localEulerAngles.y, vehiclePositions.GetChild (GameContants.currentLevel).localEulerAngles.z);
		// Sent in Awake so the vehicle receives the hero choice before any Start runs.
		currentVehicle.SendMessage( "setCurrentVehicle" , (int) GameContants.currentHero );
	}

	void Start()
	{
		Instantiate(levelsArray[GameContants.currentLevel],new Vector3(0,0,0),Quaternion.identity);
	}
}
