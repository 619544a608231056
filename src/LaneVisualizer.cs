/*
 * Draws debug markers and lines for one traffic lane by turning a lane description into requests
 * on a marker pool. CreateLaneVisuals stores the lane, its ID and an averaged travel direction in
 * fields, then runs a fixed series of creation steps that read those fields instead of taking
 * parameters. Every marker passes through CreatePointVisual, which labels it with the lane ID and
 * rotates it along the averaged direction, and every line passes through CreateLineVisual. The
 * class keeps no list of what it created, so markers from earlier lanes stay until the pool takes
 * them back.
 */
using UnityEngine;

public class LaneVisualizer
{
    /// <summary>
    /// Source of every marker and line; this class never instantiates or destroys objects itself.
    /// </summary>
    private MarkerPoolManager poolManager;
    /// <summary>
    /// Uniform scale of the sphere placed on each track point.
    /// </summary>
    private float pointSize;
    /// <summary>
    /// Width shared by point-to-point, connector and bound lines.
    /// </summary>
    private float lineWidth;
    /// <summary>
    /// Step between points that get boundary markers; CreateLaneBoundaries treats values below 1 as
    /// 1.
    /// </summary>
    private int pointsSamplingRate;
    /// <summary>
    /// Full lane width; boundary markers sit half of it on each side of a point.
    /// </summary>
    private float laneWidth;

    // Datos actuales de la lane
    private TSLaneInfo currentLaneInfo;
    /// <summary>
    /// Passed to the pool with every marker so its label shows which lane it belongs to.
    /// </summary>
    private int currentLaneID;
    /// <summary>
    /// Computed once per lane and used as the rotation of every marker of that lane.
    /// </summary>
    private Vector3 laneAverageDirection;

    /// <summary>
    /// Only stores settings; no lane is held until CreateLaneVisuals runs.
    /// </summary>
    public LaneVisualizer(MarkerPoolManager poolManager, float pointSize, float lineWidth, int pointSamplingRate, float laneWidth)
    {
        this.poolManager = poolManager;
        this.pointSize = pointSize;
        this.lineWidth = lineWidth;
        this.pointsSamplingRate = pointSamplingRate;
        this.laneWidth = laneWidth;
    }

    #region Public Methods

    /// <summary>
    /// The fields must be set first because every creation step reads them; the average direction
    /// is computed before any marker so all markers of the lane share the same rotation.
    /// </summary>
    public void CreateLaneVisuals(TSLaneInfo laneInfo, int laneID)
    {
        this.currentLaneInfo = laneInfo;
        this.currentLaneID = laneID;
        this.laneAverageDirection = CalculateLaneAverageDirection(laneInfo);
        CreateMainPoints();
        CreateTSPoints();
        CreateLaneBoundaries();
        CreateConnectorsVisuals();
        CreateParallelLanesInfo();
        CreateAdjacencyVisualization();
        // This step is public and can run alone, but it draws from the stored lane, so it repeats
        // whichever lane was last passed here.
        CreateLaneBoundsVisuals();
    }
    #endregion


    #region Private Methods - Creation Logic

    /// <summary>
    /// Start and end get 0.7 cubes, each middle point a 0.5 cube; a null middlePoints array just
    /// skips the middle cubes.
    /// </summary>
    private void CreateMainPoints()
    {
        // Puntos principales
        CreatePointVisual(currentLaneInfo.StartingPoint, "Start", MarkerType.CUBE, Colors.StartPoint, Vector3.one * 0.7f);
        CreatePointVisual(currentLaneInfo.EndPoint, "End", MarkerType.CUBE, Colors.EndPoint, Vector3.one * 0.7f);

        // Puntos intermedios
        if (currentLaneInfo.middlePoints != null)
        {
            foreach (Vector3 middlePoint in currentLaneInfo.middlePoints)
            {
                CreatePointVisual(middlePoint, "Mid", MarkerType.CUBE, Colors.MiddlePoint, Vector3.one * 0.5f);
            }
        }
    }
    /// <summary>
    /// A null or empty points array draws nothing; otherwise each point gets a sphere and possibly
    /// a line to the next.
    /// </summary>
    private void CreateTSPoints()
    {
        if (currentLaneInfo.points == null || currentLaneInfo.points.Length == 0)
            return;

        for (int i = 0; i < currentLaneInfo.points.Length; i++)
        {
            CreateTSPoint(currentLaneInfo.points[i], i);
        }
    }

    #endregion

    #region Individual Element Creation

    /// <summary>
    /// The line to the next point is drawn only when this is not the last point and
    /// distanceToNextPoint is above zero; multiplying the colour by 0.7 darkens it and also lowers
    /// its alpha to 70%.
    /// </summary>
    private void CreateTSPoint(TSPoints point, int index)
    {
        var (pointColor, pointName) = GetPointColorAndName(point);
        CreatePointVisual(point.point, pointName ?? "", MarkerType.SPHERE, pointColor, Vector3.one * pointSize);
        // Línea hacia el siguiente punto (si existe y requiere visualización)
        if (index < currentLaneInfo.points.Length - 1 && point.distanceToNextPoint > 0)
        {
            CreateDirectionLine(point.point, currentLaneInfo.points[index + 1].point, pointColor * 0.7f);
        }
    }

    /// <summary>
    /// At least two points are needed so CalculateDirection always has a neighbour. With 10 points
    /// and a sampling rate of 3 the loop visits indices 0, 3, 6 and 9.
    /// </summary>
    private void CreateLaneBoundaries()
    {
        if (currentLaneInfo.points == null || currentLaneInfo.points.Length < 2)
            return;

        float halfWidth = laneWidth / 2f;

        // Samplear puntos en vez de procesar todos
        for (int i = 0; i < currentLaneInfo.points.Length; i += Mathf.Max(1, pointsSamplingRate))
        {
            CreateBoundary(currentLaneInfo.points[i], i, halfWidth);
        }
    }

    /// <summary>
    /// Crossing the direction with world up gives a horizontal perpendicular: for direction (0,0,1)
    /// it is (-1,0,0), so with a lane width of 4 the "L" marker lands 2 units to -X and "R" 2 units
    /// to +X. A direction parallel to up yields a zero perpendicular, and both bounds collapse onto
    /// the point.
    /// </summary>
    private void CreateBoundary(TSPoints currentPoint, int index, float halfWidth)
    {
        Vector3 currentPos = currentPoint.point;
        Vector3 direction = CalculateDirection(currentPos, index, currentLaneInfo);
        Vector3 perpendicular = Vector3.Cross(direction, Vector3.up).normalized;

        // Puntos de boundaries a la misma altura (sin flotar)
        Vector3 leftBound = currentPos + (perpendicular * halfWidth);
        Vector3 rightBound = currentPos - (perpendicular * halfWidth);

        CreatePointVisual(leftBound, "L", MarkerType.SPHERE, Colors.LaneBoundary, Vector3.one * 0.3f);
        CreatePointVisual(rightBound, "R", MarkerType.SPHERE, Colors.LaneBoundary, Vector3.one * 0.3f);
        CreateDirectionArrow(currentPos, direction, Colors.DirectionArrow, 1f);
    }

    #endregion

    #region Connectors Visualization

    /// <summary>
    /// A null or empty connectors array draws nothing.
    /// </summary>
    private void CreateConnectorsVisuals()
    {
        if (currentLaneInfo.connectors == null || currentLaneInfo.connectors.Length == 0)
            return;

        foreach (var connector in currentLaneInfo.connectors)
        {
            CreateConnectorVisual(connector);
        }
    }

    /// <summary>
    /// Each connector point gets a 0.15 cube named after the direction, and consecutive points are
    /// joined by a line in the same colour; a null points array draws nothing.
    /// </summary>
    private void CreateConnectorVisual(TSLaneConnector connector)
    {
        Color connectorColor = GetConnectorColor(connector.direction);

        if (connector.points != null)
        {
            // Puntos del conector
            for (int i = 0; i < connector.points.Length; i++)
            {
                CreatePointVisual(connector.points[i].point,
                    $"Connector_{connector.direction}",
                    MarkerType.CUBE,
                    connectorColor,
                    Vector3.one * 0.15f);

                // Líneas entre puntos del conector
                if (i < connector.points.Length - 1)
                {
                    CreateLineVisual(connector.points[i].point,
                                   connector.points[i + 1].point,
                                   connectorColor,
                                   lineWidth);
                }
            }
        }
    }

    #endregion

    #region Parallel Lanes Info

    /// <summary>
    /// The link markers are offset 2 units along world X from the first point, not across the
    /// lane's own heading; a link value of -1 means no marker on that side.
    /// </summary>
    private void CreateParallelLanesInfo()
    {
        if (currentLaneInfo.points == null || currentLaneInfo.points.Length == 0)
            return;

        TSPoints startPoint = currentLaneInfo.points[0];

        // Indicadores para lanes paralelas
        if (currentLaneInfo.laneLinkLeft != -1)
        {
            CreatePointVisual(startPoint.point + Vector3.left * 2f, $"L-Link",
                            MarkerType.SPHERE, Colors.ParallelLink, Vector3.one * 0.5f);
        }

        if (currentLaneInfo.laneLinkRight != -1)
        {
            CreatePointVisual(startPoint.point + Vector3.right * 2f, $"R-Link",
                            MarkerType.SPHERE, Colors.ParallelLink, Vector3.one * 0.5f);
        }
    }

    /// <summary>
    /// The status cube is placed 2 units above the lane centre, and when points exist also above
    /// the first and last point; with no points only the centre cube appears, using the start/end
    /// fallback of GetLaneCenter.
    /// </summary>
    private void CreateAdjacencyVisualization()
    {
        Vector3 laneCenter = GetLaneCenter(currentLaneInfo);
        Color adjacencyColor = GetStatusColor(currentLaneInfo.laneAdjacencyStatus);
        string statusText = GetStatusText(currentLaneInfo.laneAdjacencyStatus);

        // Visualización en el centro de la lane
        CreatePointVisual(laneCenter + Vector3.up * 2f, statusText,
                        MarkerType.CUBE, adjacencyColor, Vector3.one * 1.2f);

        if (currentLaneInfo.points != null && currentLaneInfo.points.Length > 0)
        {
            // Visualización en el punto inicial
            CreatePointVisual(currentLaneInfo.points[0].point + Vector3.up * 2f, $"Start {statusText}",
                            MarkerType.CUBE, adjacencyColor, Vector3.one * 1.2f);

            // Visualización en el punto final
            var lastPoint = currentLaneInfo.points[currentLaneInfo.points.Length - 1];
            CreatePointVisual(lastPoint.point + Vector3.up * 2f, $"End {statusText}",
                            MarkerType.CUBE, adjacencyColor, Vector3.one * 1.2f);
        }
    }

    /// <summary>
    /// Connector bounds get 0.25 spheres in the connector colour, other bounds 0.2 spheres in the
    /// boundary colour; each pair is also joined by a line.
    /// </summary>
    public void CreateLaneBoundsVisuals()
    {
        if (currentLaneInfo.laneBounds == null || currentLaneInfo.laneBounds.Count == 0)
            return;

        foreach (var bound in currentLaneInfo.laneBounds)
        {
            Color boundColor = bound.isConnector ? Colors.ConnectorBound : Colors.LaneBoundary;
            float size = bound.isConnector ? 0.25f : 0.2f;

            // Mostrar puntos izquierdo y derecho
            CreatePointVisual(bound.leftBound, $"L_{bound.connectorIndex}",
                            MarkerType.SPHERE, boundColor, Vector3.one * size);
            CreatePointVisual(bound.rightBound, $"R_{bound.connectorIndex}",
                            MarkerType.SPHERE, boundColor, Vector3.one * size);

            // Línea entre bounds
            CreateLineVisual(bound.leftBound, bound.rightBound, boundColor, lineWidth);
        }
    }

    #endregion

    #region Visual Object Creation

    /// <summary>
    /// The prefix matters to the pool: its return step puts any object whose name contains "Cube"
    /// back into the cube queue and the rest, apart from lines, into the sphere queue, and its
    /// label text strips these prefixes again.
    /// </summary>
    private void CreatePointVisual(Vector3 position, string name, MarkerType markerType, Color color, Vector3 scale)
    {
        var prefixedName = (markerType == MarkerType.CUBE ? "Cube_" : "Sphere_") + name;
        poolManager.GetMarker(position, prefixedName, color, scale, markerType, currentLaneID, laneAverageDirection);
    }

    /// <summary>
    /// Uses the shared line width so all point-to-point lines match.
    /// </summary>
    private void CreateDirectionLine(Vector3 from, Vector3 to, Color color)
    {
        CreateLineVisual(from, to, color, lineWidth);
    }

    /// <summary>
    /// Width is explicit here so callers can choose, though every caller passes lineWidth.
    /// </summary>
    private void CreateLineVisual(Vector3 from, Vector3 to, Color color, float width)
    {
        poolManager.GetLine(from, to, color, width);
    }

    /// <summary>
    /// Places a sphere of 0.1 times scale; its orientation comes from the lane's averaged direction
    /// applied in CreatePointVisual.
    /// </summary>
    private void CreateDirectionArrow(Vector3 position, Vector3 direction, Color color, float scale)
    {
        CreatePointVisual(position, "DirectionArrow", MarkerType.SPHERE, color, new Vector3(0.1f, 0.1f, 0.1f) * scale);
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// Calcula dirección apropiada para cada punto
    /// </summary>
    private Vector3 CalculateDirection(Vector3 currentPos, int index, TSLaneInfo laneInfo)
    {
        // Points forward to the next point except on the last one, which reuses the incoming
        // segment; a single-point lane falls back to world forward. Two coincident points give a
        // zero vector.
        if (index < laneInfo.points.Length - 1)
        {
            // Usar dirección hacia el siguiente punto
            return (laneInfo.points[index + 1].point - currentPos).normalized;
        }
        else if (index > 0)
        {
            // Usar dirección del punto anterior para el último punto
            return (currentPos - laneInfo.points[index - 1].point).normalized;
        }
        else
        {
            // Caso especial: lane con un solo punto
            return Vector3.forward;
        }
    }


    /// <summary>
    /// Checks run in priority order, so a point with a nonzero reservationID shows as reserved even
    /// if it also has a lane reservation or road block. The name comes from nameof, so the label
    /// reads exactly like the Colors member.
    /// </summary>
    private (Color, string) GetPointColorAndName(TSPoints point)
    {
        Color color;
        string name;

        if (point.reservationID != 0)
        {
            color = Colors.ReservedPoint;
            name = nameof(Colors.ReservedPoint);
        }
        else if (point.laneReservationID != -1)
        {
            color = Colors.LaneReservedPoint;
            name = nameof(Colors.LaneReservedPoint);
        }
        else if (point.roadBlockAhead)
        {
            color = Colors.RoadBlockPoint;
            name = nameof(Colors.RoadBlockPoint);
        }
        else
        {
            color = Colors.TSPoint;
            name = nameof(Colors.TSPoint);
        }
        return new(color, name);
    }

    /// <summary>
    /// Any direction other than the three listed is drawn grey.
    /// </summary>
    private Color GetConnectorColor(TSLaneConnector.Direction direction)
    {
        switch (direction)
        {
            case TSLaneConnector.Direction.Left: return Colors.LeftConnector;
            case TSLaneConnector.Direction.Right: return Colors.RightConnector;
            case TSLaneConnector.Direction.Straight: return Colors.StraightConnector;
            default: return Color.gray;
        }
    }

    /// <summary>
    /// Averages up to 10 segment directions spread along the lane. With 21 points, sampleCount is
    /// 10 and the segments start at indices 0, 2, 4 … 18. Dividing by sampleCount does not change
    /// the result since it is normalized afterwards; segments that cancel out, such as a U-turn,
    /// give a zero vector.
    /// </summary>
    private Vector3 CalculateLaneAverageDirection(TSLaneInfo laneInfo)
    {
        if (laneInfo.points == null || laneInfo.points.Length < 2)
            return Vector3.forward;

        Vector3 averageDirection = Vector3.zero;
        int sampleCount = Mathf.Min(10, laneInfo.points.Length - 1);

        // Muestrear puntos a lo largo de la lane
        for (int i = 0; i < sampleCount; i++)
        {
            int index = (i * (laneInfo.points.Length - 1)) / sampleCount;
            if (index < laneInfo.points.Length - 1)
            {
                Vector3 dir = (laneInfo.points[index + 1].point - laneInfo.points[index].point).normalized;
                averageDirection += dir;
            }
        }

        return (averageDirection / sampleCount).normalized;
    }

    /// <summary>
    /// Takes the point at Length / 2, so 5 points give index 2 and 4 points also give index 2, the
    /// first of the two middle ones; without points it averages start and end.
    /// </summary>
    private Vector3 GetLaneCenter(TSLaneInfo lane)
    {
        if (lane.points != null && lane.points.Length > 0)
        {
            // Usar el punto medio de la lista de puntos
            int centerIndex = lane.points.Length / 2;
            return lane.points[centerIndex].point;
        }
        else
        {
            // Fallback: usar promedio de start y end
            return (lane.StartingPoint + lane.EndPoint) / 2f;
        }
    }

    /// <summary>
    /// Any unlisted status is drawn grey.
    /// </summary>
    private Color GetStatusColor(LaneAdjacencyStatus status)
    {
        switch (status)
        {
            case LaneAdjacencyStatus.HasBothLanes: return Color.green;
            case LaneAdjacencyStatus.HasLeftLaneOnly: return Colors.HasLeftLane;
            case LaneAdjacencyStatus.HasRightLaneOnly: return Colors.HasRightLane;
            case LaneAdjacencyStatus.IsolatedLane: return Colors.IsolatedLane;
            default: return Color.gray;
        }
    }

    /// <summary>
    /// Any unlisted status gets an empty label.
    /// </summary>
    private string GetStatusText(LaneAdjacencyStatus status)
    {
        switch (status)
        {
            case LaneAdjacencyStatus.HasBothLanes: return "BOTH";
            case LaneAdjacencyStatus.HasLeftLaneOnly: return "LEFT";
            case LaneAdjacencyStatus.HasRightLaneOnly: return "RIGHT";
            case LaneAdjacencyStatus.IsolatedLane: return "ISOLATED";
            default: return "";
        }
    }

    #endregion
}
