/*
 * Classifies a lane by whether it has a neighbour on each side, and builds edge points for its
 * connectors. A side counts as occupied when either the lane's link index or the parallel-lane
 * index of its first point is not -1. The result is written to the lane's laneAdjacencyStatus. The
 * connector edges go into its laneBounds list, which LaneExitDetector reads to tell when the car
 * is over a connector.
 */
using UnityEngine;

public class LaneAnalyzer
{
    public void AnalyzeAdjacentLanes(TSLaneInfo currentLane)
    {
        // Verificar enlaces de carril
        bool hasLeftLink = currentLane.laneLinkLeft != -1;
        bool hasRightLink = currentLane.laneLinkRight != -1;

        // Verificar carriles paralelos en puntos
        bool hasLeftParallel = false;
        bool hasRightParallel = false;

        // Only the first point is checked; a lane with no points counts as having no parallel
        // lanes.
        if (currentLane.points != null && currentLane.points.Length > 0)
        {
            var firstPoint = currentLane.points[0];
            hasLeftParallel = firstPoint.leftParalelLaneIndex != -1;
            hasRightParallel = firstPoint.rightParalelLaneIndex != -1;
        }

        // Determinar estado combinado
        LaneAdjacencyStatus status = DetermineLaneAdjacencyStatus(
            hasLeftLink, hasRightLink, hasLeftParallel, hasRightParallel);

        currentLane.laneAdjacencyStatus = status;

        // Análisis de conectores (opcional)
        if (currentLane.connectors != null && currentLane.connectors.Length > 0)
        {
            AnalyzeConnectors(currentLane);
        }
    }

    private LaneAdjacencyStatus DetermineLaneAdjacencyStatus(
        bool hasLeftLink, bool hasRightLink, bool hasLeftParallel, bool hasRightParallel)
    {
        // Links and parallel indices are merged for each side, so a left link with no left
        // parallel still counts as a left lane.
        bool hasLeftLane = hasLeftLink || hasLeftParallel;
        bool hasRightLane = hasRightLink || hasRightParallel;

        if (hasLeftLane && hasRightLane)
            return LaneAdjacencyStatus.HasBothLanes;
        else if (hasLeftLane)
            return LaneAdjacencyStatus.HasLeftLaneOnly;
        else if (hasRightLane)
            return LaneAdjacencyStatus.HasRightLaneOnly;
        else
            return LaneAdjacencyStatus.IsolatedLane;
    }

    private void AnalyzeConnectors(TSLaneInfo lane)
    {
        if (lane.connectors == null || lane.connectors.Length == 0) return;

        // Bounds from an earlier analysis of this lane are replaced, not added to.
        lane.laneBounds.RemoveAll(b => b.isConnector);

        foreach (var connector in lane.connectors)
        {
            // Connectors with fewer than two points are skipped, because each point's direction
            // needs a neighbouring point.
            if (connector != null && connector.points != null && connector.points.Length >= 2)
            {
                // Añadir límites del conector con la misma separación que el carril principal
                for (int i = 0; i < connector.points.Length; i++)
                {
                    Vector3 direction = Vector3.zero;

                    // Each point looks ahead to the next one, and the last point looks back to the
                    // one before, so both ends get a direction.
                    if (i < connector.points.Length - 1)
                    {
                        direction = (connector.points[i + 1].point - connector.points[i].point).normalized;
                    }
                    else
                    {
                        direction = (connector.points[i].point - connector.points[i - 1].point).normalized;
                    }

                    // Cross(up, direction) gives the lane's right in Unity's left-handed axes: a
                    // direction of (0,0,1) gives (1,0,0).
                    Vector3 right = Vector3.Cross(Vector3.up, direction).normalized;
                    // With 3.5, each edge point lies 1.75 to one side of the connector point.
                    float roadWidth = 3.5f; // Mismo valor para consistencia

                    // Usar la misma distancia que para el carril principal
                    Vector3 leftPoint = connector.points[i].point - right * (roadWidth * 0.5f);
                    Vector3 rightPoint = connector.points[i].point + right * (roadWidth * 0.5f);

                    // connectorIndex holds the connector's direction value, not its place in the
                    // array; LaneExitDetector groups bounds by this value.
                    var boundData = new LaneBoundData
                    {
                        leftBound = leftPoint,
                        rightBound = rightPoint,
                        referencePoint = connector.points[i],
                        isConnector = true,
                        connectorIndex = (int)connector.direction
                    };
                    lane.laneBounds.Add(boundData);
                }
            }
        }
    }
}
