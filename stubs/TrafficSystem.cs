// Stand-in for the traffic system's lane data (TSLaneInfo, TSPoints, TSLaneConnector): the fields
// the scripts read, as plain data that the scene fills. -1 means "none" for the lane links, the
// parallel lane indices and the lane reservation.
using System.Collections.Generic;
using UnityEngine;

public class TSLaneInfo
{
    public enum VehicleType { Cars, Trucks, Buses, Pedestrians, user_1, user_2 }

    public TSPoints[] points;
    public TSLaneConnector[] connectors;
    public List<LaneBoundData> laneBounds = new List<LaneBoundData>();
    public LaneAdjacencyStatus laneAdjacencyStatus;
    public int laneLinkLeft = -1;
    public int laneLinkRight = -1;
    public bool enableLKA = true;
    public bool oppositeDirectionInfraction;
    public int vehicleTypeMask;
    public VehicleType vehicleType;
    public string laneAuxInfo;
    public float laneWidth;
    public float maxSpeed;
    public float totalDistance;
    public Vector3 StartingPoint;
    public Vector3 EndPoint;
    public Vector3[] middlePoints;
}

public class TSPoints
{
    public Vector3 point;
    public float distanceToNextPoint;
    public int leftParalelLaneIndex = -1;
    public int rightParalelLaneIndex = -1;
    public int reservationID;
    public int laneReservationID = -1;
    public bool roadBlockAhead;
    public float maxSpeedLimit;
}

public class TSLaneConnector
{
    public enum Direction { Straight, Left, Right }

    public TSPoints[] points;
    public Direction direction;
    public int nextLane = -1;
    public int previousLane = -1;
    public bool forcedStop;
    public int priority;
}
