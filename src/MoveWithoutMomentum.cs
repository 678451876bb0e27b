using UnityEngine;

public class MoveWithoutMomentum : MonoBehaviour
{
    private Rigidbody2D rb2d;
    public float velocityCoefficient = 3;
    
    // Start is called before the first frame update
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Move(Vector2 direction)
    {
        // Overwrites velocity each call, so gravity and other forces never accumulate.
        rb2d.velocity = velocityCoefficient*direction;
    }
}
