/*
 * Declares a component with no members beyond MonoBehaviour's own.
 */
using UnityEngine;

public class StandaloneObject : MonoBehaviour
{
}
