/*
 * Decides whether the vehicle's wheels are inside a lane, near its edge or outside it, and logs
 * driving against a lane's direction. Both exit checks follow the same steps. Filters first set
 * NOT_WORKING on unusable lanes. A reference point and a right vector are then taken from the
 * nearest lane point or connector bound, one lane edge is chosen to watch, and the wheels are
 * checked against it. The lane check watches the side the car is on, while the road check watches
 * the side with no parallel lane. The result stays in LaneExitStatus until the next check.
 */
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;

public class LaneExitDetector
{
    private float laneWidth;
    /// <summary>
    /// Subtracted from half the lane width to set the warning line. With laneWidth 3.5 and a margin
    /// of 0.3, a wheel more than 1.45 from the centre gives a warning and one more than 1.75 away
    /// is off lane.
    /// </summary>
    private float offroadLimitMargin;
    private GameObject vehicle;
    /// <summary>
    /// Entries are read through a cast to VehicleDynamicWheelState when evaluated.
    /// </summary>
    private IWheelState[] wheelStates;
    public LaneExitStatus LaneExitStatus { get; private set; }
    /// <summary>
    /// Signs follow the lane's right vector: a negative offset is on the left.
    /// </summary>
    private const int LEFT_SIDE = -1;
    private const int RIGHT_SIDE = 1;

    public LaneExitDetector(float laneWidth, float offroadLimitMargin, 
                           GameObject vehicle, IWheelState[] wheelStates)
    {
        this.laneWidth = laneWidth;
        this.offroadLimitMargin = offroadLimitMargin;
        this.vehicle = vehicle;
        this.wheelStates = wheelStates;
    }

    /// <summary>
    /// Watches only the edge on the side where the vehicle centre lies relative to the nearest lane
    /// point, so a car right of centre is judged only against the right edge.
    /// </summary>
    public void CheckLaneExitByWheels(TSLaneInfo targetLane, int laneID)
    {
        // 1. Validaciones iniciales
        if (!CheckFilters(targetLane, laneID)) return;

        // 2. Preparar posición y referencias
        Vector3 vehiclePos = vehicle.transform.position;
        Vector3 vehicleForward = vehicle.transform.forward;
        float halfWidth = laneWidth / 2f;
        float limitHalfWidth = halfWidth - offroadLimitMargin;

        // 3. Inicializar estado a OK por defecto
        LaneExitStatus = LaneExitStatus.ON_LANE;

        // 4. Obtener punto de referencia del carril y su dirección
        var laneData = GetLaneReference(targetLane, vehiclePos);
        // With no reference point (connector bounds in several directions), the status stays at
        // the ON_LANE set above.
        if (laneData.referencePoint == null) return;

        // 5. Determinar qué lado verificar
        int sideToCheck = DetermineSideToCheck(vehicle.transform.position, laneData.referencePoint.point, laneData.laneRight);

        // 6. Verificar cada rueda
        LaneExitStatus = EvaluateWheelPositions(vehiclePos, vehicleForward, laneData, sideToCheck, halfWidth, limitHalfWidth);
    }

    /// <summary>
    /// Works like the lane check, but the edge watched is the one with no parallel lane, which is
    /// the border of the road.
    /// </summary>
    public void CheckRoadExitByWheels(TSLaneInfo targetLane, int laneID)
    {
        // 1. Validaciones iniciales
        if (!CheckFilters(targetLane, laneID)) return;

        // 2. Preparar posición y referencias
        Vector3 vehiclePos = vehicle.transform.position;
        Vector3 vehicleForward = vehicle.transform.forward;
        float halfWidth = laneWidth / 2f;
        float limitHalfWidth = halfWidth - offroadLimitMargin;

        // 3. Inicializar estado a OK por defecto
        LaneExitStatus = LaneExitStatus.ON_LANE;

        // 4. Obtener punto de referencia del carril y su dirección
        var laneData = GetLaneReference(targetLane, vehiclePos);
        if (laneData.referencePoint == null) return;

        // 5. Findar puntos de carriles paralelos y hacer la comparacion correspondiente
        int closestPointIndex = FindClosestPointIndex(vehiclePos, targetLane.points);
        // This nearest point always comes from the lane's own points, even when the reference came
        // from connector bounds.
        TSPoints currentPoint = targetLane.points[closestPointIndex];
        bool hasLeftParallel = currentPoint.leftParalelLaneIndex != -1;
        bool hasRightParallel = currentPoint.rightParalelLaneIndex != -1;
        // With parallel lanes on both sides there is no road edge to leave, so the status is
        // ON_LANE and the wheels are not checked.
        if (hasLeftParallel && hasRightParallel)
        {
            LaneExitStatus = LaneExitStatus.ON_LANE;
            return;
        }
        else
        {
            int sideToCheck = 0;
            // A parallel lane only on the right means the road ends on the left, and the reverse.
            // With neither, the side the car is on decides, as in the lane check.
            if (!hasLeftParallel && hasRightParallel) sideToCheck = LEFT_SIDE;
            else if (hasLeftParallel && !hasRightParallel) sideToCheck = RIGHT_SIDE;
            else sideToCheck = DetermineSideToCheck(vehiclePos, laneData.referencePoint.point, laneData.laneRight);

            LaneExitStatus = EvaluateWheelPositions(vehiclePos, vehicleForward, laneData, sideToCheck, halfWidth, limitHalfWidth);
        }
    }

    public void CheckWrongWay(TSLaneInfo currentLane, Vector3 vehiclePosition, Vector3 vehicleForward)
    {
        // Does nothing unless the lane is flagged for opposite-direction infractions; even then it
        // only logs and leaves LaneExitStatus unchanged.
        if (!currentLane.oppositeDirectionInfraction) return;

        int pointIndex = FindClosestPointIndex(vehiclePosition, currentLane.points);
        Vector3 laneDirection = CalculateLaneDirectionAtPoint(currentLane, pointIndex);
        // An angle in degrees from 0 to 180; above 90 the car points more against the lane than
        // with it.
        float directionAngle = Vector3.Angle(laneDirection, vehicleForward);

        if (directionAngle > 90f)
        {
            Debug.LogError($"[WTM] DIRECCIÓN CONTRARIA! Ángulo: {directionAngle:F1}°");
        }
    }

    // ========================================
    // Métodos privados auxiliares
    // ========================================
    private bool CheckFilters(TSLaneInfo targetLane, int laneID)
    {
        // Check lane points
        if (targetLane.points == null || targetLane.points.Length < 2)
        {
            // Fewer than two points give no direction. Each filter that fails sets NOT_WORKING and
            // stops at that point.
            LaneExitStatus = LaneExitStatus.NOT_WORKING;
            return false;
        }

        // Check wheels
        if (wheelStates == null || wheelStates.Length == 0)
        {
            LaneExitStatus = LaneExitStatus.NOT_WORKING;
            return false;
        }

        // Check lane is for peatones
        if (IsTargetOnlyLane(TSLaneInfo.VehicleType.Pedestrians, targetLane, laneID))
        {
            // Lanes whose mask allows only pedestrians, apart from user_ types, are excluded.
            LaneExitStatus = LaneExitStatus.NOT_WORKING;
            return false;
        }

        // Check for activated lane
        if (!targetLane.enableLKA)
        {
            LaneExitStatus = LaneExitStatus.NOT_WORKING;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns a null point when the car is over connector bounds with more than one direction, as
    /// at an intersection; both callers then return early.
    /// </summary>
    private (TSPoints referencePoint, Vector3 laneRight) GetLaneReference(TSLaneInfo targetLane, Vector3 vehiclePos)
    {
        TSPoints referencePoint;
        Vector3 laneDirection;
        if (!IsOverConnector(targetLane, vehiclePos)) //Logica normal
        {
            int laneSectionIndex = FindClosestPointIndex(vehiclePos, targetLane.points);
            referencePoint = targetLane.points[laneSectionIndex];
            laneDirection = CalculateLaneDirectionAtPoint(targetLane, laneSectionIndex);
        }
        else //Logica genérica a intentar situarse sobre conectores -> laneBounds
        {
            // Each distinct connectorIndex is a distinct connector direction.
            var directions = targetLane.laneBounds.Select(b => b.connectorIndex).Distinct().ToList();
            if (directions.Count > 1) return (null, Vector3.zero); //Intersecciones -> sin referencia

            //Me quedo con los puntos de referencia de los "Bounds":
            var lanePoints = targetLane.laneBounds.Select(lb => lb.referencePoint).ToArray();
            // The bounds of a single direction are searched as one point list, so the same
            // nearest-point and direction helpers work on them as on lane points.
            int laneSectionIndex = FindClosestPointIndex(vehiclePos, lanePoints);
            referencePoint = lanePoints[laneSectionIndex];
            laneDirection = CalculateDirectionAtPoint(lanePoints, laneSectionIndex);
        }
        // Crossing with up makes the right vector horizontal: a direction of (0,0,1) gives
        // (1,0,0).
        Vector3 laneRight = Vector3.Cross(Vector3.up, laneDirection).normalized;
        return (referencePoint, laneRight);
    }

    private int DetermineSideToCheck(Vector3 vehiclePos, Vector3 referencePointPos, Vector3 laneRight)
    {
        // A positive projection on the lane's right means the point is right of the reference; a
        // point exactly on the centre line counts as right.
        return Vector3.Dot(vehiclePos - referencePointPos, laneRight) < 0 ? LEFT_SIDE : RIGHT_SIDE;
    }

    private LaneExitStatus EvaluateWheelPositions(Vector3 vehiclePos, Vector3 vehicleForward, 
            (TSPoints referencePoint, Vector3 laneRight) laneData, int sideToCheck, float halfWidth, float limitHalfWidth)
    {
        LaneExitStatus status = LaneExitStatus.ON_LANE;

        foreach (var wheel in wheelStates)
        {
            // Positions come from each wheel collider's transform in world space. Wheels behind
            // the vehicle origin along its forward axis are skipped below, which leaves only the
            // wheels ahead of the origin.
            Vector3 wheelWorldPosition = ((VehicleDynamicWheelState)wheel).wheelCol.transform.position;

            //Descartar ruedas que están por detrás del coche
            if (Vector3.Dot(wheelWorldPosition - vehiclePos, vehicleForward) < 0) continue;

            //Calculo y solo evaluo ruedas en el lado correspondiente
            float distanceFromCenter = Vector3.Dot(wheelWorldPosition - laneData.referencePoint.point, laneData.laneRight);
            // A wheel exactly on the centre line matches neither side and is ignored.
            bool wheelOnSelectedSide = (sideToCheck == LEFT_SIDE && distanceFromCenter < 0) ||
                                        (sideToCheck == RIGHT_SIDE && distanceFromCenter > 0);
            // Only wheels on the chosen side count; a wheel off the lane keeps OFF_LANE whatever a
            // later wheel gives.
            if (wheelOnSelectedSide)
            {
                // With halfWidth 1.75 and a limit of 1.45, an offset of -1.6 on the left side
                // gives CLOSE_TO_LANE_LIMIT, and -1.9 gives OFF_LANE.
                float absDistance = Mathf.Abs(distanceFromCenter);
                if (absDistance > halfWidth) status = LaneExitStatus.OFF_LANE;
                else if (absDistance > limitHalfWidth && status != LaneExitStatus.OFF_LANE) status = LaneExitStatus.CLOSE_TO_LANE_LIMIT;
            }


        }

        return status;
    }

    /// <summary>
    /// Linear scan. On equal distances the first index wins, and an empty array returns 0.
    /// </summary>
    private int FindClosestPointIndex(Vector3 position, TSPoints[] points)
    {
        int closestIndex = 0;
        float minDistance = float.MaxValue;

        for (int i = 0; i < points.Length; i++)
        {
            float distance = Vector3.Distance(position, points[i].point);
            if (distance < minDistance)
            {
                minDistance = distance;
                closestIndex = i;
            }
        }

        return closestIndex;
    }

    /// <summary>
    /// Uses the step to the next point, or the step from the previous point at the last point, and
    /// the world forward axis for a lane with a single point.
    /// </summary>
    private Vector3 CalculateLaneDirectionAtPoint(TSLaneInfo lane, int pointIndex)
    {
        if (pointIndex < lane.points.Length - 1)
        {
            return (lane.points[pointIndex + 1].point - lane.points[pointIndex].point).normalized;
        }
        else if (pointIndex > 0)
        {
            return (lane.points[pointIndex].point - lane.points[pointIndex - 1].point).normalized;
        }
        return Vector3.forward;
    }
    /// <summary>
    /// Same rule as above, applied to a plain point array; it is used for connector bound points.
    /// </summary>
    private Vector3 CalculateDirectionAtPoint(TSPoints[] points, int index)
    {
        if (index < points.Length - 1)
        {
            return (points[index + 1].point - points[index].point).normalized;
        }
        else if (index > 0)
        {
            return (points[index].point - points[index - 1].point).normalized;
        }
        return Vector3.forward;
    }
    private bool IsOverConnector(TSLaneInfo lane, Vector3 vehiclePos)
    {
        //No comprobamos si estamos sobre un conector porque no tenga puntos el carril, sino porque 
        //el punto más cercano esté más lejos que el punto más cercano al conector (laneBound viene del conector)
        if (lane.points == null || lane.points.Length == 0) return false; //No hay puntos -> si llega aquí falla comprobar el Bound
        if (lane.laneBounds == null || lane.laneBounds.Count == 0) return false; //Aquí no hay bounds -> no vamos a comprobarlo

        var laneSectionIndex = FindClosestPointIndex(vehiclePos, lane.points);
        float distToLane = Vector3.Distance(vehiclePos, lane.points[laneSectionIndex].point);
        TSPoints[] boundReferencePoints = lane.laneBounds.Select(lb => lb.referencePoint).ToArray();
        var boundLaneSectionIndex = FindClosestPointIndex(vehiclePos, boundReferencePoints);
        float distToBound = Vector3.Distance(vehiclePos, boundReferencePoints[boundLaneSectionIndex].point);
        // Ties go to the lane: the car counts as over a connector only when a bound point is
        // strictly nearer than every lane point.
        return distToBound < distToLane;
    }
    /// <summary>
    /// Each type's bit is 1 shifted left by its enum value. Returns true when the target bit is set
    /// and no other type without the user_ prefix is set. For example, Pedestrians alone, or
    /// Pedestrians plus a user_ type, gives true; Pedestrians plus any other listed type gives
    /// false.
    /// </summary>
    private bool IsTargetOnlyLane(TSLaneInfo.VehicleType onlyTargetType, TSLaneInfo lane, int laneID)
    {
        int mask = lane.vehicleTypeMask;
        var permittedVehicleTypes = System.Enum.GetValues(typeof(TSLaneInfo.VehicleType)).Cast<TSLaneInfo.VehicleType>();
        bool otherType = false;
        bool targetType = false;
        foreach (TSLaneInfo.VehicleType type in permittedVehicleTypes)
        {
            var isUser = type.ToString().StartsWith("user_");
            var isBitMaskActivated = (mask & (1 << (int)type)) != 0;
            if (type == onlyTargetType && isBitMaskActivated) targetType = true;
            else if (!isUser && type != onlyTargetType && isBitMaskActivated) otherType = true;
        }
        if (targetType && !otherType) return true;
        return false;
    }

    /// <summary>
    /// Logs the raw mask and, for each enum value, whether its bit is set, all in one multi-line
    /// message.
    /// </summary>
    public static void PrintVehicleMask(TSLaneInfo lane, int laneID)
    {
        int mask = lane.vehicleTypeMask;
        string debugText = $"[MaskDebug] LaneID {laneID} - VehicleTypeMask = {mask}";
        foreach (TSLaneInfo.VehicleType type in System.Enum.GetValues(typeof(TSLaneInfo.VehicleType)))
        {
            bool isActive = (mask & (1 << (int)type)) != 0;
            debugText += $"\n{type}: {isActive}";
        }
        Debug.LogError(debugText);
    }

}
