using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The rectangle where cats and capsules live, in the local space of the cats' parent. Its corners
/// are set in the scene and published through static members on Awake.
/// </summary>
public class CatsLifeZone : MonoBehaviour
{
    public static event Action LifeZoneCalculatedEvent;

    [SerializeField]
    private Vector2 minCorner;
    [SerializeField]
    private Vector2 maxCorner;
    /// <summary>
    /// Width of the strip along the zone's edges that lies outside the safe zone.
    /// </summary>
    [SerializeField]
    private float safeBorder;

    private static Vector2 min;
    private static Vector2 max;
    private static float border;

    private void Awake()
    {
        min = minCorner;
        max = maxCorner;
        border = safeBorder;
        LifeZoneCalculatedEvent?.Invoke();
    }

    public static Vector3 GetMinPointOfCatsLifeZone
    {
        get { return min; }
    }

    public static Vector3 GetMaxPointOfCatsLifeZone
    {
        get { return max; }
    }

    public static Vector2 GetCenterOfZone
    {
        get { return (min + max) / 2f; }
    }

    public static Vector2 GetRandomVector2
    {
        get { return new Vector2(Random.Range(min.x, max.x), Random.Range(min.y, max.y)); }
    }

    public static bool IsPointInSafeZone(Vector3 point)
    {
        return point.x > min.x + border && point.x < max.x - border && point.y > min.y + border && point.y < max.y - border;
    }
}
