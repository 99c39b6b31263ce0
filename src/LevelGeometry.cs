using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The nodes of a level: each one inside the drawn loop and the zone gets a ball.
/// </summary>
public class LevelGeometry : MonoBehaviour
{
    public List<Transform> nodes;
}
