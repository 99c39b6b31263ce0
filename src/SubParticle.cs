using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A water particle; MasterFlow.GameReset clears the list of them between scenes.
/// </summary>
public class SubParticle : MonoBehaviour
{
    public static List<SubParticle> allParticles;
}
