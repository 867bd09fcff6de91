using UnityEngine;

public class AddDelCubes : MonoBehaviour
{
    // The crosshair image; its position is the crosshair's point on the screen.
    public Transform img_crosshair;
    public float ray_length;
}
