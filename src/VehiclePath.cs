/*
 * Captures a path GameObject's world position, its Euler rotation and the positions of its direct
 * children, in hierarchy order, as waypoints.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehiclePath
{
    private Vector3 start_pos, start_rot;
    public Vector3[] waypoints;

    /// <summary>
    /// Vector3 values are copied at call time, so moving the path object later does not change this
    /// path.
    /// </summary>
    public void setValues(GameObject pathObj)
    {
        start_pos = pathObj.transform.position;
        start_rot = pathObj.transform.eulerAngles;
        List<Vector3> tempArr = new List<Vector3>();
        foreach (Transform child in pathObj.transform)
        {
            if (child!=pathObj.transform)
            tempArr.Add(child.position);
        }
        waypoints = tempArr.ToArray();
      
    }

    public Vector3 getStartPosition()
    {
        return start_pos;
    }

    public Vector3 getStartOrientation()
    {
        return start_rot;
    }
    public void Print()
    {
        Debug.Log("start pos: " + start_pos);
        Debug.Log("start rot: " + start_rot);
        foreach(Vector3 t in waypoints)
            Debug.Log(t);
    }

}
