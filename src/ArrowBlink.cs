/*
 * Toggles the arrow's sprite renderer every half second to make it blink, and deactivates the
 * arrow object while the parent LevelController's levelNum is above 5.
 */
using UnityEngine;

public class ArrowBlink : MonoBehaviour
{
    private bool active = true;
    public GameObject arrow;
    private float time;
    // Update is called once per frame
    void Update()
    {
        Blink();
        if (transform.parent.GetComponent<LevelController>().levelNum > 5)
        {
            arrow.SetActive(false);
        }
    }

    void Blink()
    {
        time += Time.deltaTime;
        if (time > 0.5)
        {
            active = !active;
            arrow.GetComponent<SpriteRenderer>().enabled = active;
            time = 0;
        }
    }
}
