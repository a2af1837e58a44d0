/*
 * Holds cameraRoll_js's vectors, an angle and one distance shared by all instances.
 */
using UnityEngine;

public partial class cameraRoll_js
{
	public Vector3 centerVec;
	public Vector3 touchPos;
	public float ang;
	public static float DISTANCE_TO_CAM;
}
