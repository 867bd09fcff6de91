/*
 * Publishes the most recently started GameCore through a static field.
 */
using UnityEngine;

public class GameCore : MonoBehaviour
{
    public static GameCore instance = null;

    void Start()
    {
        instance = this;
    }
}
