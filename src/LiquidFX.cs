using UnityEngine;

/// <summary>
/// Liquid effect; MasterFlow.GameReset stills its wobble between scenes.
/// </summary>
public class LiquidFX : MonoBehaviour
{
    public static float wobbleAmplitude;
}
