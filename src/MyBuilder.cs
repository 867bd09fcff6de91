using UnityEngine;

/// <summary>
/// The building state: which aim cube the keys move (1 or 2), the block corners aimed at, and
/// whether the editor aims with the mouse.
/// </summary>
public class MyBuilder : MonoBehaviour
{
    public static MyBuilder instance = null;

    public int aim_stage = 1;
    public Vector3 aim1;
    public Vector3 aim2;
    public bool edit_mode;

    void Start()
    {
        instance = this;
    }
}
