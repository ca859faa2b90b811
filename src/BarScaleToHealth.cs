using UnityEngine;

public class BarScaleToHealth : MonoBehaviour
{
    private HealthHandler targetCharacter;
    public bool useStamina; //Otherwise it will use the player's health instead.
    public bool scaleOnX = true; //Otherwise it'll scale on the Y axis.
    private float initScaleX = 1f;
    private float initScaleY = 1f;

    void Start()
    {
        // Needs this object two levels below a CameraMain; the bar tracks the HealthHandler on its
        // lookTarget.
        targetCharacter = gameObject.transform.parent.parent.GetComponent<CameraMain>().lookTarget.gameObject.GetComponent<HealthHandler>();
        // Full size is cached so the ratio never compounds on an already shrunk scale.
        initScaleX = gameObject.transform.localScale.x;
        initScaleY = gameObject.transform.localScale.y;
    }

    void OnGUI()
    {
        Vector3 scale = gameObject.transform.localScale;
        float val;
        float initScale = scaleOnX ? initScaleX : initScaleY;

        if (!useStamina) //Scale based on the health.
        {
            // For example, initScale 2, cHealth 50 and maxHealth 100 give 1.
            val = initScale * (targetCharacter.cHealth / targetCharacter.maxHealth);
        }
        else //Scale based on the stamina.
        {
            val = initScale * (targetCharacter.cStamina / targetCharacter.maxStamina);
        }

        //Assign the correct axis to the recently-calculated value:
        if(scaleOnX)
        {
            scale.x = val;
        }
        else
        {
            scale.y = val;
        }

        //Assign the new scale to the actual scale:
        gameObject.transform.localScale = scale;
    }
}
