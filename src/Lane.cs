using Sirenix.OdinInspector;
using System;
using UnityEngine;

/// <summary>
/// Defines the adjacency type of a lane, indicating how it connects with other lanes.
/// </summary>
public enum LaneAdjacencyStatus
{
    /// <summary>
    /// The lane has two adjacent lanes, one on each side.
    /// </summary>
    HasBothLanes,

    /// <summary>
    /// The lane is adjacent to another lane only on the left side.
    /// </summary>
    HasLeftLaneOnly,

    /// <summary>
    /// The lane is adjacent to another lane only on the right side.
    /// </summary>
    HasRightLaneOnly,

    /// <summary>
    /// The lane is not adjacent to any other lane (isolated).
    /// </summary>
    IsolatedLane
}

/// <summary>
/// Represents the status of a vehicle when attempting to exit a motorway lane.
/// </summary>
/// <remarks>
/// Values must be in sync with C++.
/// </remarks>
public enum LaneExitStatus
{
    /// <summary>
    /// Indicates that the vehicle is moving in the opposite direction to the lane.
    /// </summary>
    NOT_WORKING = 0,

    /// <summary>
    /// Indicates that the vehicle is driving along the lane, heading towards a junction.
    /// </summary>
    ON_LANE,

    /// <summary>
    /// Indicates that the vehicle is approaching the end of the lane and is close to the junction area.
    /// </summary>
    CLOSE_TO_LANE_LIMIT,

    /// <summary>
    /// Indicates that the vehicle has left the motorway lane and moved off to the side.
    /// </summary>
    OFF_LANE
}

/// <summary>
/// Represents a data package used to synchronize the marker with its lane.
/// </summary>
[Serializable]
public struct LaneBoundData
{
    /// <summary>
    /// The left boundary position of the lane.
    /// </summary>
    public Vector3 leftBound;

    /// <summary>
    /// The right boundary position of the lane.
    /// </summary>
    public Vector3 rightBound;

    /// <summary>
    /// The reference point indicating whether the lane is defined as the left or right lane in the carriageway.
    /// </summary>
    public TSPoints referencePoint;

    /// <summary>
    /// Indicates whether the lane is a connector lane.
    /// </summary>
    public bool isConnector;

    /// <summary>
    /// The index of the connector lane, applicable only when isConnector is true.
    /// </summary>
    public int connectorIndex;
}
