using UnityEngine;

public class LevelController : MonoBehaviour
{
    public GameObject platform;
    public int length = 6;
    public GameObject Enemy;
    private int lastPos = 10;
    public int levelNum;
    /// <summary>
    /// Static counter shared by all layers; it must be reset to 0 before a new run or numbering and
    /// heights carry over.
    /// </summary>
    public static int _levelCount = 0;
    public bool bonusLevel;
    public bool groundLevel;
    // Start is called before the first frame update
    void Start()
    {
        if (platform != null)
        {
            platform.transform.localScale = new Vector3(length, 1, 1);
        }

        int pos;
        do
        {
            // Random.Range with ints excludes the upper bound, giving -5 to 4; lastPos starts at
            // 10 so the loop runs once on a new instance.
            pos = Random.Range(-5, 5);
        } while (pos == lastPos);
        lastPos = pos;

        levelNum = _levelCount++;
        // Layers are 5 units apart starting at -2, e.g. level 3 sits at y = 13.
        transform.position = new Vector3(0, -2 + 5*levelNum, 0);
        platform.transform.localPosition = new Vector3(pos, -1, 0);
        if (bonusLevel)
        {
            Enemy.transform.localPosition = new Vector3(pos, 0.5f, 0);
        }
        else
        {
            Enemy.transform.localPosition = new Vector3(pos, 0, 0);
            // Patrol centre is set here, after positioning, so EnemyController bounces around the
            // platform position.
            Enemy.GetComponent<EnemyController>().originalPosition = Enemy.transform.localPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Enemy!= null)
        {
            //the enemy does not appear when the camera is moving or the level is on the ground
            Enemy.SetActive(!Camera.main.GetComponent<CameraController>().Moving() && !groundLevel); 
        }
    }
}
