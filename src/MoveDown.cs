/*
 * Slides the object in local space toward destination at 0.5 units per second and, on arrival,
 * snaps it back to source so the motion loops.
 */
using UnityEngine;

public class MoveDown : MonoBehaviour
{
    private float timeInSeconds = 1;
    public Vector3 source;
    public Vector3 destination;
    
    // Update is called once per frame
    void Update()
    {
        var center = Vector3.MoveTowards(transform.localPosition, destination,
            0.5f / timeInSeconds * Time.deltaTime);
        if (Vector3.Distance(center, destination) == 0)
        {
            center = source;
        }
        transform.localPosition = center;
    }
}
