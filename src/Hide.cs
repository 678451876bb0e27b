/*
 * Toggles the guide text on each press of either Shift key; the first press hides it.
 */
using UnityEngine;

public class Hide : MonoBehaviour
{
    private bool active = true;
    public GameObject guideText;
    // Update is called once per frame
    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.LeftShift) && !Input.GetKeyDown(KeyCode.RightShift))
        {
            return;
        }
        active = !active;
        Debug.Log("shift pressed");
        guideText.gameObject.SetActive(active);
    }
}
