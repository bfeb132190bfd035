using UnityEngine;

/// <summary>
/// This skill can be put on anything that needs to move around, as long as it has a Rigidbody2D somewhere in its hierarchy
/// </summary>
public class Locomotor : MonoBehaviour
{
    [Header("Locomotion Target")]
    public BasicUnit user;
    public Rigidbody2D body;
    public GroundChecker grndChk;
    public Collider2D groundCollider;
    public float phaseTime;
    public Vector2 phaseForce;

    [Header("Movement Attributes")]
    public Vector2 moveDir;
    public float moveSpd;
    public float fwdSpdAmp; //Amplifier of forward movement
    public float backSpdAmp; //Amplifier of backward movement

    [Space()]
    public Vector2 jumpDir;
    public float jumpPwr; //Multiplier of jump
    public float jumpCd = 1f;
    public float phaseCd = 1f;

    [Space()]
    public float maxSpd; //Maximum speed, obviously.
    public bool hasJumped;

    [Header("Braking")]
    public bool autoStop = false;
    public float stopTimer = 0f; //This will stop braking when greater than 0
    public float stopTime; //How much "stopTimer" will reset to
    public float stoppingPower;

    private float jumpCdCtr = 0f;
    private float phaseCdCtr = 0f;

    [Header("Other")]
    public bool flipped = false; //Flipped makes it move in the opposite way on the X-axis.

    public SimpleEvent OnJump;

    // Start is called before the first frame update
    void Start()
    {
        // body is always replaced by the nearest Rigidbody2D in the parent chain, overriding any
        // inspector value.
        body = GetComponentInParent<Rigidbody2D>();

        // grndChk and user are not looked up, so they must be assigned before Start.
        grndChk.OnGrounded += Land;
        grndChk.OnLaunched += TakeOff;

        user.OnDeath += Stop;
    }

    // Update is called once per frame
    void Update()
    {
        if(autoStop)
        {
            if (stopTimer > 0)
            {
                stopTimer -= Time.deltaTime;
            }

            if (stopTimer <= 0) //If "stopTimer" is greater than 0, it will indicate there has been user input recently, and the motor will not
                                //forcibly slow the owner down.
            {
                // Drag proportional to horizontal velocity: vx 4 with stoppingPower 2 pushes -8.
                // Vertical motion is untouched.
                body.AddForce(new Vector2(-body.velocity.x * stoppingPower, 0f));
            }
        }

        // Counters stop at their cooldown, so Jump and GroundPhase are ready once a counter
        // reaches it.
        if(jumpCdCtr < jumpCd)
        {
            jumpCdCtr += Time.deltaTime;
        }

        if(phaseCdCtr < phaseCd)
        {
            phaseCdCtr += Time.deltaTime;
        }
    }

    public void Forward()
    {
        if(flipped == false)
        {
            // Pushes only while x velocity is under the cap: maxSpd 5 with fwdSpdAmp 1.5 stops
            // pushing at 7.5. When flipped, the forward push uses backSpdAmp.
            if (body.velocity.x < maxSpd * fwdSpdAmp)
            {
                body.AddForce(moveDir * moveSpd * fwdSpdAmp);
            }
        }
        else
        {
            if (body.velocity.x < maxSpd * backSpdAmp)
            {
                body.AddForce(moveDir * moveSpd * backSpdAmp);
            }
        }

        // Any movement call restarts the braking delay.
        stopTimer = stopTime;
    }

    public void Reverse()
    {
        if (flipped == false)
        {
            if (-body.velocity.x < maxSpd * backSpdAmp)
            {
                body.AddForce(-moveDir * moveSpd * backSpdAmp);
            }
        }
        else
        {
            if (body.velocity.x > -maxSpd * fwdSpdAmp)
            {
                body.AddForce(-moveDir * moveSpd * fwdSpdAmp);
            }
        }

        stopTimer = stopTime;
    }

    public void Stop()
    {
        body.velocity = Vector2.zero;
    }

    public void Jump()
    {
        // The cooldown is spent by any attempt once it is ready, even when the unit is airborne or
        // already jumping.
        if(jumpCdCtr < jumpCd)
        {
            return;
        }
        else
        {
            jumpCdCtr = 0f;
        }

        if (grndChk.onGround && !hasJumped)
        {
            body.AddForce(jumpDir * jumpPwr, ForceMode2D.Impulse);
            // Braking is held off ten times longer after a jump.
            stopTimer = stopTime * 10f;

            OnJump?.Invoke();

            hasJumped = true;

            // hasJumped is cleared after 1 s even without a landing, and also by OnGrounded.
            Invoke(nameof(Land), 1f);
        }
    }

    public void TakeOff()
    {
    }

    public void Land()
    {
        hasJumped = false;
    }

    public void MoveTo(Vector2 targetPosition)
    {
        // Caps total speed, not just x, and applies moveSpd without the direction amplifiers.
        if(body.velocity.magnitude < maxSpd)
        {
            body.AddForce((targetPosition - (Vector2)transform.position).normalized  * moveSpd);
        }

        stopTimer = stopTime;
    }


    public void GroundPhase()
    {
        // The phase cooldown restarts even when the unit is not on a platform.
        if(phaseCdCtr < phaseCd)
        {
            return;
        }
        else
        {
            phaseCdCtr = 0;
        }

        if(!grndChk.onPlatform)
        {
            return;
        }

        body.AddForce(phaseForce, ForceMode2D.Impulse);
        // As a trigger, the ground collider lets the body fall through for phaseTime seconds
        // before it turns solid again.
        groundCollider.isTrigger = true;
        Invoke(nameof(GroundUnphase), phaseTime);
    }

    void GroundUnphase()
    {
        groundCollider.isTrigger = false;
    }
}
