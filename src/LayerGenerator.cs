/*
 * Keeps a rolling set of level layers as children of this object. Two layers are spawned at start.
 * Each time the player's levelNum rises, the ground of the level just left is removed and the
 * level two below is destroyed. A new layer is then added, with a one-in-ten chance of the bonus
 * variant.
 */
using UnityEngine;

public class LayerGenerator : MonoBehaviour
{
    public GameObject layer;
    public GameObject player;
    public GameObject groundLayer;
    public GameObject bonusLayer;
    
    private int level;
    // Start is called before the first frame update
    void Start()
    {
        generateLayer();
        generateLayer();
    }

    // Update is called once per frame
    void Update()
    {
        int _currentlevelNum = player.GetComponent<PlayerController>().levelNum;
        if (_currentlevelNum > level)
        {
            level = _currentlevelNum;
            // The first climb leaves the separate groundLayer object, so its child at index 1 is
            // removed instead of searching the generated layers.
            if (level == 1)
            {
                Destroy(groundLayer.transform.GetChild(1).gameObject);
            }
            else
            {
                // Destroy takes effect at the end of the frame, so childCount and the child
                // indices stay stable while this loop runs.
                for (int i = 0; i < transform.childCount; i++)
                {
                    var _layerTransform = transform.GetChild(i);
                    var _levelNum = _layerTransform.GetComponent<LevelController>().levelNum;
                    if (_levelNum == level - 1)
                    {
                        Destroy(_layerTransform.Find("Ground").gameObject);
                    }
                    else if(_levelNum == level-2)
                    {
                        Destroy(_layerTransform.gameObject);
                    }
                }
            }
            generateLayer();
        }
    }

    private void generateLayer()
    {
        // The integer Random.Range excludes its maximum, so 0 to 9 gives the bonus layer a 1-in-10
        // chance.
        var _layer = Random.Range(0, 10) == 0 ? bonusLayer : layer;
        Instantiate(_layer, transform, true);
    }
}
