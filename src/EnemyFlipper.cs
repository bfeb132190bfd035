/*
 * Mirrors target horizontally to follow EnemyAI facing, setting its x scale to xScale or -xScale.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyFlipper : MonoBehaviour
{
    public GameObject target;
    public EnemyAI uc;

    public float xScale = 1;

    public List<Transform> flippedRotation;

    private void Update()
    {
        if (uc.isFacingRight)
        {
            // Because it acts only when the scale differs, each facing change flips once. Every
            // flip rotates each flippedRotation transform 180 degrees about z, so two flips bring
            // them back to where they started.
            if(target.transform.localScale.x != xScale)
            {
                target.transform.localScale = new Vector3(xScale, target.transform.localScale.y, target.transform.localScale.z);
                flippedRotation.ForEach(t => {
                    t.Rotate(Vector3.forward, 180);
                });
            }
        }
        else
        {
            if (target.transform.localScale.x != -xScale)
            {
                target.transform.localScale = new Vector3(-xScale, target.transform.localScale.y, target.transform.localScale.z);
                flippedRotation.ForEach(t => {
                    t.Rotate(Vector3.forward, 180);
                });
            }
        }
    }
}
