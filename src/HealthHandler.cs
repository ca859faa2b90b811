using UnityEngine;

public class HealthHandler : MonoBehaviour
{
    // Read by BarScaleToHealth and GameScene; full at first.
    public float cHealth = 100f;
    public float maxHealth = 100f;
    public float cStamina = 100f;
    public float maxStamina = 100f;
}
