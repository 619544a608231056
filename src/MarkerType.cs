/*
 * Marker shapes: cube or sphere, valued zero and one.
 */
using Sirenix.OdinInspector;

/// <summary>
/// DrawWithUnity makes Odin Inspector leave this enum to Unity's drawer.
/// </summary>
[DrawWithUnity]
public enum MarkerType
{
	CUBE,
	SPHERE
}
