/// <remarks>
/// Values must be in sync with C++.
/// </remarks>
public enum LKAStatus
{
    /// <summary>
    /// The ordinal values matter to the C++ side; append new members at the end and do not reorder
    /// them.
    /// </summary>
    INACTIVE,
    NOT_WORKING,
    ON_LANE,
    CLOSE_TO_LANE_LIMIT,
    OFF_LANE,
}
