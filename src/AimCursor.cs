/*
 * Each frame casts a ray into the scene and snaps aim_object to the integer cell of the chunk
 * block the ray hits, then offsets it by adjust. Outside edit mode the ray starts at the crosshair
 * image's screen position and uses AddDelCubes' ray length. In edit mode it follows the mouse and
 * reaches five times as far.
 */
using UnityEngine;

public class AimCursor : MonoBehaviour
{
    AddDelCubes adc;
    public Transform aim_object;
    Vector3 aim_pos;

    public Vector3 adjust;

    void Start()
    {
        adc = FindObjectOfType<AddDelCubes>();
        aim_pos = new Vector3(0, 0, 0);
    }

    void Update()
    {
        if (!MyBuilder.instance.edit_mode)
        {

            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(adc.img_crosshair.position);

            // Reset to the origin first, so that when no chunk-tagged collider is hit the cursor
            // sits at zero rather than at its previous cell.
            aim_object.position = Vector3.zero;
            if (Physics.Raycast(ray, out hit, adc.ray_length))
            {
                if (hit.collider.gameObject.GetComponent<StandaloneObject>() != null)
                {

                }

                if (hit.collider.gameObject.tag == "Chunk" || hit.collider.gameObject.tag == "ChunkTransparent")
                {
                    // Stepping half a unit back along the surface normal puts the point inside the
                    // block that was hit, so flooring picks that block rather than its empty
                    // neighbour. For example, a hit at x=4.0 on a face with normal (1,0,0) gives
                    // 3.5, which floors to 3.
                    Vector3 point = hit.point - hit.normal / 2f;
                    int x = Mathf.FloorToInt(point.x);
                    int y = Mathf.FloorToInt(point.y);
                    int z = Mathf.FloorToInt(point.z);
                    aim_pos.Set(x, y, z);
                    // adjust is added after snapping, so it shifts where the object sits relative
                    // to the cell corner.
                    aim_pos += adjust;
                    aim_object.position = aim_pos;
                }
            }
        }
        else
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            aim_object.position = Vector3.zero;
            // Edit mode reaches five times the normal ray length.
            if (Physics.Raycast(ray, out hit, adc.ray_length * 5))
            {
                if (hit.collider.gameObject.GetComponent<StandaloneObject>() != null)
                {

                }

                if (hit.collider.gameObject.tag == "Chunk" || hit.collider.gameObject.tag == "ChunkTransparent")
                {
                    Vector3 point = hit.point - hit.normal / 2f;
                    int x = Mathf.FloorToInt(point.x);
                    int y = Mathf.FloorToInt(point.y);
                    int z = Mathf.FloorToInt(point.z);
                    aim_pos.Set(x, y, z);
                    aim_pos += adjust;
                    aim_object.position = aim_pos;
                }
            }
        }
    }
}
