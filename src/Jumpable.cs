using UnityEngine;

public class Jumpable : MonoBehaviour
{
    private Rigidbody2D rb2d;
    public Vector2 force;
    public AudioClip jumpAudio;

    // Start is called before the first frame update
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Jump()
    {
        // Applied as a single-frame force, so jump height depends on force and the body's mass.
        rb2d.AddForce(force);
        AudioSource.PlayClipAtPoint(jumpAudio, Camera.main.transform.position);
    }
}
