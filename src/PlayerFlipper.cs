/*
 * Mirrors target to match the player's facing and moves the camera's x offset to that side.
 * Because it acts only when the scale differs, each change happens once: the offset becomes
 * +xFollowDistance or -xFollowDistance, and every flippedRotation transform turns 180 degrees
 * about z.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerFlipper : MonoBehaviour
{
    public GameObject target;
    public PlayerUnitController uc;

    public float xScale;
    public CameraFollow cam;
    public float xFollowDistance;

    public List<Transform> flippedRotation;

    private void Update() {
        if(uc.isFacingRight) {
            if(target.transform.localScale.x != xScale) {
                target.transform.localScale = new Vector3(xScale, target.transform.localScale.y, target.transform.localScale.z);
                cam.offset.x = xFollowDistance;
                flippedRotation.ForEach(t => {
                    t.Rotate(Vector3.forward, 180);
                });
            }
        }
        else {
            if(target.transform.localScale.x != -xScale) {
                target.transform.localScale = new Vector3(-xScale, target.transform.localScale.y, target.transform.localScale.z);
                cam.offset.x = -xFollowDistance;
                flippedRotation.ForEach(t => {
                    t.Rotate(Vector3.forward, 180);
                });
            }
        }
    }
}
