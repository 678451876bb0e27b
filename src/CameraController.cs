/*
 * Scrolls the camera up 5 units each time CameraMove is called, at 5/timeInSeconds units per
 * second, and reports through Moving whether that scroll is still running.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject player;
    public float timeInSeconds = 1;
    private Vector3 _offset;
    private bool moving = false;
    private Vector3 currentPosition;
    
    void Start()
    {
        _offset = new Vector3(0, 1, -10);
    }

    // Update is called once per frame
    void Update()
    {
        // currentPosition is refreshed only while idle, so the target stays fixed during a scroll;
        // for example, a move starting at y=3 stops at y=8.
        var destination = currentPosition + new Vector3(0, 5, 0);
        if (moving)
        {
            var center = Vector3.MoveTowards(transform.position, destination,
                5 / timeInSeconds * Time.deltaTime);
            transform.position = center;
            // MoveTowards lands exactly on the target, so an exact zero distance reliably ends the
            // move.
            if (Vector3.Distance(center, destination) == 0)
            {
                moving = false;
                return;
            }
        }
        else
        {
            currentPosition = transform.position;
        }
    }

    public void CameraMove()
    {
        moving = true;
    }

    public bool Moving()
    {
        return moving;
    }
}
