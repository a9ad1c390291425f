// Stand-in for the bicycle physics, not its code: one behaviour on each bike. It keeps the stunt-pedal
// link and the vehicle number that it is sent, sets its rider controller's speed from the inputs each
// frame, and a fall (a physics event that the host fires) sets isCrashed.
using System;
using UnityEngine;

public class BicycleCode : MonoBehaviour
{
	public MyCycleController controller;
	public GameObject stuntPedal;
	public int currentVehicle;

	void setLinkToStuntPedal(GameObject pedal)
	{
		stuntPedal = pedal;
	}

	void setCurrentVehicle(int vehicle)
	{
		currentVehicle = vehicle;
	}

	/// <summary>Vertical speeds it up, the rear brake slows it to 0, reverse takes it below 0.</summary>
	void Update()
	{
		if (controller.rearBrakeOn)
			controller.speed = Math.Max(0f, controller.speed - 10f * Time.deltaTime);
		else
			controller.speed = Math.Clamp(controller.speed + (controller.reverse ? -controller.Vertical : controller.Vertical) * 5f * Time.deltaTime, -5f, 20f);
	}

	public void Fall()
	{
		controller.isCrashed = true;
	}
}
