using UnityEngine;

public class CameraMain : MonoBehaviour
{
    //Public Variable(s) for other script(s) to read, or for the developer(s) to edit.
    public Transform lookTarget; //All cameras in the project will target this object.
    public Camera GUI; //The rendered camera for shown the GUI (like the health/stamina gauges).
    public Camera MipMap; //The rendered camera for the camera showing the players.
    public Camera Main; //The rendered camera for the normal camera of the game.

    //The speed of the camera following the target (in regards to a percentage of the distance)
    public float lerpSpeed = 5f;

    void Start()
    { }

    void Update()
    {
        MoveCamera();
    }

    /// <summary>
    /// Each frame covers deltaTime * lerpSpeed of the remaining gap, about 8% at 60 fps and speed
    /// 5. Lerp clamps that to 1, so a long frame snaps onto the target. Z is kept, so the camera
    /// holds its depth.
    /// </summary>
    void MoveCamera()
    {
        //Linear interpolation-based positioning based on a Vector3 value rather than float:
        transform.position = Vector3.Lerp(transform.position, 
                                          new Vector3(lookTarget.position.x, lookTarget.position.y, transform.position.z), 
                                          Time.deltaTime * lerpSpeed);
    }
}
