/*
 * Patrols the enemy back and forth within 2 units of originalPosition along local x, driving it at
 * constant velocity through MoveWithoutMomentum, and plays a sound then destroys it when KillEnemy
 * is called.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    private MoveWithoutMomentum _movable;
    private Rigidbody2D rb2d;
    private bool movingLeft = true;
    public Vector3 originalPosition;
    private float timer;
    public AudioClip killAudio;
    // Start is called before the first frame update
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        _movable = GetComponent<MoveWithoutMomentum>();
    }

    // Update is called once per frame
    void Update()
    {
        // Direction flips only once a bound is crossed; for example, at 2.1 left of the origin it
        // turns right.
        if (movingLeft && (transform.localPosition.x - originalPosition.x) < -2)
        {
            movingLeft = false;
        }
        if (!movingLeft  && (transform.localPosition.x - originalPosition.x) > 2)
        {
            movingLeft = true;
        }

        if (movingLeft)
        {
            _movable.Move(new Vector2(-1,0));
        }
        else
        {
            _movable.Move(new Vector2(1,0));
        }
    }

    public void KillEnemy()
    {
        // PlayClipAtPoint uses its own temporary audio source, so the clip keeps playing after
        // this object is destroyed on the next line.
        AudioSource.PlayClipAtPoint(killAudio, Camera.main.transform.position);
        Destroy(gameObject);
    }
}
