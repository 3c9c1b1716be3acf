/*
 * Per-level configuration set in the Inspector: vehicle targets, signal start time, spawn
 * percentages, the road and lane layout, path and train-path objects, traffic signals and vehicle
 * prefabs. Most getters return the stored arrays directly. getPaths and getTrainPaths build new
 * VehiclePath objects on every call, reading the path objects' current positions. getRoadCount and
 * getLaneCount return the lengths of lanesInRoad and pathsInLane.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelInfo : MonoBehaviour {

	public int totalVehiclesNeeded;
	public int totalEmergencyVehiclesNeeded;
	public int SignalStartTime;
	public int[] percentageVehicles;
	public int[] percentageTime;
    public int[] lanesInRoad;
    public int[] pathsInLane;
    /// <summary>
    /// Not serialized, so every instance starts with four entries of 4, and getMaxCarCount returns
    /// this same array by reference.
    /// </summary>
    private int[] maxCarCount = new int[] {4,4,4,4};
    public GameObject[] pathObjects , trainPaths;
    public Transform[] trafficSignals , trainRefs;
    public GameObject[] vehicleList;
    public GameObject[] emergencyVehicleList;

    public int[] getTimePercentage()
    {
        return percentageTime;
    }
    public int[] getVehiclePercentage()
    {
        return percentageVehicles;
    }
    public int getSignalStartTime()
    {
        return SignalStartTime;
    }
    public int getTotalVehiclesNeeded()
    {
        return totalVehiclesNeeded;
    }
    public int getTotalEmergencyVehiclesNeeded()
    {
        return totalEmergencyVehiclesNeeded;
    }
    public GameObject[] getVehicleList()
    {
        return vehicleList;
    }
    public GameObject[] getEmergencyVehicleList()
    {
        return emergencyVehicleList;
    }
    public int getRoadCount()
    {
        return lanesInRoad.Length;
    }
    public int[] getLanesInRoad()
    {
        return lanesInRoad;
    }
    public int getLaneCount()
    {
        return pathsInLane.Length;
    }
    public int[] getPathsInLane()
    {
       return pathsInLane;
    }
    public int getTrainPathCount()
    {
        return trainPaths.Length;
    }
    public TrafficSignalScript[] getTrafficSignals()
    {
        List<TrafficSignalScript> list = new List<TrafficSignalScript>();
        // Each signal Transform is expected to carry a TrafficSignalScript; one without it adds a
        // null entry to the result.
        for (int i = 0; i < trafficSignals.Length;i++ )
        {
            list.Add( trafficSignals[i].GetComponent<TrafficSignalScript>() );
        }
        return list.ToArray();
    }
    public int[] getMaxCarCount()
    {
        return maxCarCount;
    }

    public Transform[] getTrainRefObjects()
    {
        return trainRefs;
    }

    public VehiclePath[] getPaths()
    {
        List<VehiclePath> list = new List<VehiclePath>();
        for (int i = 0; i < pathObjects.Length; i++)
        {
           
            list.Add(new VehiclePath());
            // Index i is the element just added, so each VehiclePath lines up with pathObjects[i].
            list[i].setValues(pathObjects[i]);
        }
        return list.ToArray();
    }

    public VehiclePath[] getTrainPaths()
    {
        // When trainPaths is null, the method returns null rather than an empty array.
        if (trainPaths == null) return null;

        List<VehiclePath> list = new List<VehiclePath>();
        for (int i = 0; i < trainPaths.Length; i++)
        {

            list.Add(new VehiclePath());
            list[i].setValues(trainPaths[i]);
        }
        return list.ToArray();
    }
}
