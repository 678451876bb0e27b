/*
 * Drives the player using its Jumpable, Movable, EnergyController and ScoreController components.
 * Input is ignored while the camera scrolls. Jumps and horizontal movement cost energy. Landing on
 * a new level's ground moves the camera up a level and adds points. Enemies are either stomped or
 * cause injury, batteries recharge energy, and Reload shows the game-over canvas.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private Jumpable _jumpable;
    private Movable _movable;
    private EnergyController _energy;
    private ScoreController _score;
    public int levelNum;
    private Rigidbody2D rb2d;
    
    private bool _canJump = true; 
    
    private float timer;

    public int EnergyConsumptionNumber;
    public float EnergyConsumptionTimeInterval;
    public AudioClip InjuryAudioClip;
    public GameObject GameOverCanvas;
    public AudioClip HitGroundClip;
    public int jumpEnergyConsumption = 5;
    
    

    // Start is called before the first frame update
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        _score = GetComponent<ScoreController>();
        _jumpable = GetComponent<Jumpable>();
        _movable = GetComponent<Movable>();
        _energy = GetComponent<EnergyController>();
    }

    // Update is called once per frame
    void Update()
    {
        // While the camera scrolls, the player is held still, and all input and game-over checks
        // are skipped for that frame.
        if (Camera.main.GetComponent<CameraController>().Moving())
        {
            rb2d.velocity = Vector2.zero;
            return;
        } //To avoid the player moves down accidentally
        
        
        //Game Over Conditions 
        if ((rb2d.velocity == Vector2.zero && _energy.Energy() == 0) || transform.position.y < levelNum*5-2-10)
        {
            // Game over comes when the player has stopped with no energy left, or has fallen more
            // than 10 units below the current level's base at 5*levelNum-2; at level 3, that means
            // below y=3.
            Reload();
        }
        
        if (timer > 10000000)
        {
            timer = 0;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (_canJump)
            {
                // The jump cost is recomputed on each press: 7 once the score exceeds 10000,
                // otherwise 5. _canJump is cleared only when the energy was taken, and it is
                // restored by a flat ground contact.
                jumpEnergyConsumption = _score.GetScore() > 10000 ? 7 : 5; //Jumping Energy Consumption increases due to the difficulty
                if (_energy.ConsumeEnergy(jumpEnergyConsumption))
                {
                    _jumpable.Jump();
                    _canJump = false;
                }
            }
        }
        float horizontal = Input.GetAxisRaw("Horizontal");
        //Left or Right allow move left or right
        if (horizontal != 0 )
        {
            // Energy drains by EnergyConsumptionNumber for each interval of continuous horizontal
            // input, and subtracting the interval keeps the remainder; with an interval of 1, a
            // timer of 1.2 leaves 0.2. Releasing the keys resets the timer.
            timer += Time.deltaTime;
            if (timer > EnergyConsumptionTimeInterval)
            {
                timer -= EnergyConsumptionTimeInterval;
                _energy.ConsumeEnergy(EnergyConsumptionNumber);
            }

            // Once energy reaches 0, horizontal force is no longer applied.
            if (_energy.Energy() != 0)
            {
                _movable.Move(new Vector2(horizontal, 0));
            }
        }
        else
        {
            timer = 0;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Only the first contact point is read; its normal and position decide how the collision
        // is treated.
        ContactPoint2D[] contactPoints = new ContactPoint2D[1];
        other.GetContacts(contactPoints);
        var contactPoint2D = contactPoints[0];
        if (other.gameObject.CompareTag("Ground"))
        {
            AudioSource.PlayClipAtPoint(HitGroundClip, Camera.main.transform.position);
            var normalX = contactPoint2D.normal.x;
            // An x normal within ±0.01 means a flat, top-or-bottom contact rather than a side hit,
            // and only that re-enables jumping.
            if (normalX < 0.01 && normalX > -0.01)
            {
                _canJump = true;
                // The ground collider sits two levels below its LevelController; reaching a
                // different level's ground scrolls the camera and scores 50.
                var _levelNum = other.transform.parent.parent.GetComponent<LevelController>().levelNum;
                if (levelNum != _levelNum) //to make sure the player only jump to the platform
                {
                    levelNum = _levelNum;
                    Camera.main.GetComponent<CameraController>().CameraMove();
                    _score.Score(50);
                }
            }
        } 
        else if (other.gameObject.CompareTag("Enemy"))
        {
            var _levelNum = other.transform.parent.GetComponent<LevelController>().levelNum;
            // A stomp is a contact within 0.05 of world y 5*levelNum-1.5; a level-2 enemy, for
            // example, expects y≈8.5.
            var difference = contactPoint2D.point.y - (5 * _levelNum - 1.5);
            if (difference < 0.05 && difference > -0.05) // kill the enemy by jumping on it
            {
                other.gameObject.GetComponent<EnemyController>().KillEnemy();
                _energy.RechargeEnergy(10);
                _score.Score(500);
            }
            else //injury
            {
                AudioSource.PlayClipAtPoint(InjuryAudioClip, Camera.main.transform.position);
                // An injury costs 30 energy, and if that leaves 0, the game ends at once.
                _energy.ConsumeEnergy(30);
                if (_energy.Energy() == 0)
                {
                    Reload();
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Battery"))
        {
            // A battery trigger is removed on touch and gives 15 energy and 1500 points.
            Destroy(other.gameObject);
            _energy.RechargeEnergy(15);
            _score.Score(1500);
        }
    }

    private void Reload()
    {
        // Resets the static counter so that newly created LevelController instances number their
        // levels from 0 again.
        LevelController._levelCount = 0;
        GameOverCanvas.SetActive(true);
    }
}
