using UnityEngine;

/// <summary>
/// A box in the level. It is okay once water reaches it; a win needs every box okay.
/// </summary>
public class Floater : MonoBehaviour
{
    public bool isOkay;

    public void BoxExplode()
    {
        Destroy(gameObject);
    }
}
