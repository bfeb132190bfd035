/*
 * Each LateUpdate, puts this object at its target's position plus a fixed offset.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;

    void LateUpdate()
    {
        transform.position = target.position + offset;
    }
}
