/*
 * An empty component with no fields, methods or engine callbacks.
 */
using UnityEngine;

public class AnimPlay : MonoBehaviour
{
}
