/*
 * On Escape, shows the menu canvas and switches off the player, help menu and layer generator,
 * pausing play by deactivating them; SetMenuActive only updates the flag.
 */
using UnityEngine;

public class ESCMenuController : MonoBehaviour
{
    public GameObject canvas;
    public GameObject player;
    private bool MenuActive;
    public GameObject helpMenu;
    public GameObject layerGenerator;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            canvas.SetActive(true);
            player.SetActive(false);
            MenuActive = true;
            helpMenu.SetActive(false);
            layerGenerator.SetActive(false);
        }
    }

    public void SetMenuActive(bool active)
    {
        MenuActive = active;
    }
}
