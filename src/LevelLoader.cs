/*
 * Places the player vehicle at the current level's start point, tells it which hero was chosen,
 * and then spawns that level's prefab at the origin.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {
	public Transform currentVehicle;
	public Transform vehiclePositions;
	public Transform[] levelsArray = new Transform[GameContants.Total_Levels];

	void Awake(){
		// vehiclePositions needs one child per level, in level order.
		currentVehicle.localPosition = vehiclePositions.GetChild (GameContants.currentLevel).localPosition;
		currentVehicle.localEulerAngles = vehiclePositions.GetChild (GameContants.currentLevel).localEulerAngles;
		// SendMessage requires a receiver by default, so the vehicle needs a setCurrentVehicle
		// method.
		currentVehicle.SendMessage( "setCurrentVehicle" , GameContants.currentHero );
	}

	void Start()
	{
		Instantiate(levelsArray[GameContants.currentLevel],new Vector3(0,0,0),Quaternion.identity);
	}
}
