/*
 * Keeps background blocks laid out ahead of a tracked transform. Whenever the tracker passes the
 * next spawn x, one prefab chosen at random from the list is placed there under
 * environmentTransform, and the mark advances by backgroundSize so the blocks sit edge to edge.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundController : MonoBehaviour
{

    [Tooltip("Spawned background blocks")]
    public List<GameObject> backgrounds;
    public Transform trackerPosition;
    [Tooltip("Size of last spawned block")]
    public float backgroundSize;
    public float lastBackgroundPos;
    public float backgroundYPos;
    public Transform environmentTransform;

    void Start()
    {
        
    }

    void Update()
    {
        // At most one block is placed per frame, so a tracker that jumps several block widths
        // ahead is caught up over several frames.
        if (trackerPosition.position.x > lastBackgroundPos)
        {
            SpawnBackground(new Vector2(lastBackgroundPos, backgroundYPos));
            lastBackgroundPos += backgroundSize;
        }
    }

    public void SpawnBackground(Vector2 position)
    {
        Instantiate(backgrounds[Random.Range(0, backgrounds.Count)], position, Quaternion.identity, environmentTransform);
    }
}
