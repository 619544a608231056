/*
 * Writes lane, point, connector and adjacency diagnostics to the Unity console, with each line
 * tagged "[WTM]". Every message goes through Debug.LogError, so it is logged as an error whatever
 * its content. The methods only read the values passed in and keep no state.
 */
using UnityEngine;

public static class DebugLogger
{
    /// <summary>
    /// Writes two lines per call: the link indices and width first, then the lane type, allowed
    /// vehicles, speed limit and total distance.
    /// </summary>
    public static void LogLaneInfo(int laneID, TSLaneInfo laneInfo)
    {
        Debug.LogError(
            $"[WTM] Lane Changed -> ID: {laneID}, " +
            $"LeftLink: {laneInfo.laneLinkLeft}, RightLink: {laneInfo.laneLinkRight}, " +
            $"Width: {laneInfo.laneWidth}"
        );

        Debug.LogError(
            $"[WTM] Lane Analysis -> Type: {laneInfo.laneAuxInfo}, " +
            $"VehicleTypes: {laneInfo.vehicleType}, MaxSpeed: {laneInfo.maxSpeed}, " +
            $"TotalDistance: {laneInfo.totalDistance}"
        );
    }

    public static void LogPointInfo(TSPoints point, int index)
    {
        Debug.LogError(
            $"[WTM] Point {index}: Pos={point.point}, " +
            $"DistNext={point.distanceToNextPoint}, ReservedID={point.reservationID}, " +
            $"LaneReservedID={point.laneReservationID}, RoadBlock={point.roadBlockAhead}, " +
            $"MaxSpeed={point.maxSpeedLimit}"
        );
    }

    public static void LogConnectorInfo(TSLaneConnector connector)
    {
        Debug.LogError(
            $"[WTM] Connector: Dir={connector.direction}, " +
            $"NextLane={connector.nextLane}, PrevLane={connector.previousLane}, " +
            $"ForcedStop={connector.forcedStop}, Priority={connector.priority}"
        );
    }

    /// <summary>
    /// The four flags come from the caller and are printed as given; only the raw link and parallel
    /// indices are read from the lane itself.
    /// </summary>
    public static void LogAdjacencyInfo(TSLaneInfo lane, LaneAdjacencyStatus status, bool hasLeftLink, bool hasRightLink, bool hasLeftParallel, bool hasRightParallel)
    {
        Debug.LogError("[WTM] === ADJACENCY ANALYSIS ===");
        Debug.LogError($"[WTM] Lane Status: {status}");
        Debug.LogError($"[WTM] Left Link: {hasLeftLink} (Index: {lane.laneLinkLeft})");
        Debug.LogError($"[WTM] Right Link: {hasRightLink} (Index: {lane.laneLinkRight})");
        // Parallel indices are read from the first point only, and a lane with no points skips
        // these two lines instead of failing on the index.
        if (lane.points != null && lane.points.Length > 0)
        {
            var firstPoint = lane.points[0];
            Debug.LogError($"[WTM] Left Parallel Index: {firstPoint.leftParalelLaneIndex} (Has: {hasLeftParallel})");
            Debug.LogError($"[WTM] Right Parallel Index: {firstPoint.rightParalelLaneIndex} (Has: {hasRightParallel})");
        }
        Debug.LogError("[WTM] ==========================");

        // Log adicional basado en el estado
        switch (status)
        {
            // Adds one Spanish summary line for each of these four statuses; any other status adds
            // nothing.
            case LaneAdjacencyStatus.HasBothLanes:
                Debug.LogError("[WTM] Carril normal - Tiene carriles a ambos lados");
                break;
            case LaneAdjacencyStatus.HasLeftLaneOnly:
                Debug.LogError("[WTM] Carril con solo izquierda - Cuidado con el lado derecho");
                break;
            case LaneAdjacencyStatus.HasRightLaneOnly:
                Debug.LogError("[WTM] Carril con solo derecha - Cuidado con el lado izquierdo");
                break;
            case LaneAdjacencyStatus.IsolatedLane:
                Debug.LogError("[WTM] Carril aislado - Sin carriles adyacentes");
                break;
        }
    }
}
