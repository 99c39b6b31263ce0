using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The area a level can be drawn in: with three control points a box (x from point 0 to point 1,
/// y over all three), with more a polygon through them.
/// </summary>
public class InputZone : MonoBehaviour
{
    public List<Transform> controlPoints;
    public Color lineColor;
    [HideInInspector]
    public Rect vertices3;
    [HideInInspector]
    public PolygonCollider2D verticesPlus;

    void Awake()
    {
        if (controlPoints.Count == 3)
        {
            float yMin = controlPoints.Min(p => p.position.y);
            float yMax = controlPoints.Max(p => p.position.y);
            vertices3 = new Rect(controlPoints[0].position.x, yMin, controlPoints[1].position.x - controlPoints[0].position.x, yMax - yMin);
        }
        else
        {
            verticesPlus = gameObject.AddComponent<PolygonCollider2D>();
            verticesPlus.points = controlPoints.Select(p => (Vector2)p.position).ToArray();
        }
    }

    public bool Contains(Vector2 point)
    {
        return controlPoints.Count == 3 ? vertices3.Contains(point) : verticesPlus.OverlapPoint(point);
    }
}
