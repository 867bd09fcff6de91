/*
 * Moves one of two aim cubes by one world unit per key press, using PageUp/PageDown and keypad 8,
 * 2, 4 and 6. After each move it copies the cube's position into MyBuilder's aim1 or aim2. Which
 * cube responds depends on MyBuilder.instance.aim_stage (1 or 2) together with the GameObject's
 * name.
 */
using UnityEngine;
using UnityEngine.UI;

public class AimCube : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        // Each key is checked on its own, so several keys pressed in the same frame move the cube
        // along each of those axes.
        if ((MyBuilder.instance.aim_stage == 1 && gameObject.name == "aim1") || (MyBuilder.instance.aim_stage == 2 && gameObject.name == "aim2"))
        {
            if (Input.GetKeyDown(KeyCode.PageUp))
            {
                transform.position += Vector3.up;
                UpdateAimPos();
            }
            if (Input.GetKeyDown(KeyCode.PageDown))
            {
                transform.position -= Vector3.up;
                UpdateAimPos();
            }
            if (Input.GetKeyDown(KeyCode.Keypad6))
            {
                transform.position += Vector3.right;
                UpdateAimPos();
            }
            if (Input.GetKeyDown(KeyCode.Keypad4))
            {
                transform.position -= Vector3.right;
                UpdateAimPos();
            }
            if (Input.GetKeyDown(KeyCode.Keypad8))
            {
                transform.position += Vector3.forward;
                UpdateAimPos();
            }
            if (Input.GetKeyDown(KeyCode.Keypad2))
            {
                transform.position -= Vector3.forward;
                UpdateAimPos();
            }
        }
    }

    void UpdateAimPos()
    {
        if (gameObject.name == "aim1")
        {
            // Subtracting 0.5 on each axis turns the cube's center into its cell corner. For
            // example, center (3.5, 1.5, 2.5) is stored as (3, 1, 2).
            MyBuilder.instance.aim1.Set(transform.position.x - 0.5f, transform.position.y - 0.5f, transform.position.z - 0.5f);
        }

        if (gameObject.name == "aim2")
        {
            MyBuilder.instance.aim2.Set(transform.position.x - 0.5f, transform.position.y - 0.5f, transform.position.z - 0.5f);
        }
    }
}
