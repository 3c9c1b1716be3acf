/*
 * Plain data holder for one car: road, lane and path ids, its waypoint path, and its position and
 * rotation.
 */
using UnityEngine;

public class CarConfiguration
{
   
    public int roadID, laneID , pathID;
	public Vector3[] path;
    public Vector3 position, rotation;

}
