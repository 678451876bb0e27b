using UnityEngine;

public class Movable : MonoBehaviour
{
    private Rigidbody2D rb2d;
    public float maxVelocity;
    
    // Start is called before the first frame update
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Clamps only horizontal speed, keeping sign and leaving vertical velocity for jumps and
        // falls.
        float _curVelocity = System.Math.Abs(rb2d.velocity.x);
        if (_curVelocity > maxVelocity)
        {
            rb2d.velocity = new Vector2(rb2d.velocity.x / _curVelocity * maxVelocity, rb2d.velocity.y);
        }
    }

    public float forceCoefficient;
    public void Move(Vector2 force)
    {
        rb2d.AddForce(forceCoefficient * force);
    }
}
