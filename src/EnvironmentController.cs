/*
 * On start, swaps the local positions of two of the first three parts, chosen at random; when both
 * picks match nothing moves, and parts needs at least three entries.
 */
using UnityEngine;
using System;

public class EnvironmentController : MonoBehaviour {
	public Transform[] parts;
	public Vector3 positionTemp;
	// Use this for initialization
	void Start () {
		int tempID1 = UnityEngine.Random.Range (0, 10000) % 3;
		int tempID2 = UnityEngine.Random.Range (0, 10000) % 3;
		if (tempID1 != tempID2) {
			positionTemp = parts[tempID1].localPosition;
			parts[tempID1].localPosition=parts[tempID2].localPosition;
			parts[tempID2].localPosition=positionTemp;
		}
	}
}
