/*
 * Drives the player's tank body from input at each physics step. Move and turn axes either drive
 * the body or, while the butt modifier is held, shift a butt offset, and the upper-body axes lean
 * pitch and yaw. These values offset the capsule and decide stability. An upright, balanced body
 * is steered by velocity and eased level. Otherwise a raised force tips it, and an imbalance timer
 * runs until the HUD shows a respawn prompt.
 */
using UnityEngine;

public class TankController : MonoBehaviour
{
    // Tank variables
    public Animator controller;
    public float moveSpeed;
    public float turnSpeed;
    public float buttSpeed;
    public float upperBodyMultiplier = 1.0f;
    public float buttImbalanceLevel = 1.5f;
    public float recoveryAngle = 45.0f;
    public float pitchMovementAdjustment = 0.5f;

    float pitch;
    float yaw;
    float buttX;
    float buttY;

    bool isStable = true;

    Rigidbody rigidBody;

    public AnimationCurve pitchCurve;

    /// <summary>
    /// correctionTimer counts seconds of stable steps and serves as the lerp factor.
    /// correctionSource holds the tilt captured on the last unstable step.
    /// </summary>
    float correctionTimer;
    float imbalanceTimer;
    float correctionSourceX;
    float correctionSourceZ;

    float previousPitch;
    float previousYaw;
    GameObject coffeeHUD;

    private void Awake()
    {
        rigidBody = GetComponent<Rigidbody>();
        coffeeHUD = GameObject.FindGameObjectWithTag("HUD");
    }

    void FixedUpdate()
    {              
        float distance = Input.GetAxis("TankMove");
        float rotation = Input.GetAxis("TankTurn");
        float yawInput = Input.GetAxis("UpperBodyYaw");
        float pitchInput = Input.GetAxis("UpperBodyPitch");
        float cheekInput = Input.GetAxis("ButtModifier");   

        if (Mathf.Abs(yawInput) > 0.1f)
        {
            // Held input is boosted by a curve over seconds held, clamped to 0 to 1. After half a
            // second the axis is multiplied by 1 plus pitchCurve at 0.5, and inside the 0.1 dead
            // zone the hold time resets.
            yawInput *= (1.0f + pitchCurve.Evaluate(previousYaw));
            previousYaw += Time.deltaTime;
        }
        else
        {
            previousYaw = 0.0f;
        }

        previousYaw = Mathf.Clamp(previousYaw, 0.0f, 1.0f);

        if (Mathf.Abs(pitchInput) > 0.1f)
        {
            pitchInput *= (1.0f + pitchCurve.Evaluate(previousPitch));
            previousPitch += Time.deltaTime;
        }
        else
        {
            previousPitch = 0.0f;
        }

        previousPitch = Mathf.Clamp(previousPitch, 0.0f, 1.0f);

        float targetMove = 0;
        float targetRotation = 0;

        bool buttGrabbed = cheekInput < -0.5f;

        // Moving with your butt
        if (buttGrabbed)
        {
            // Using the buttGrab in conjunction with keyboard input overrides their physicality
            buttX += rotation * Time.deltaTime * buttSpeed;
            buttY += distance * Time.deltaTime * buttSpeed;            
            buttX = Mathf.Clamp(buttX, -1.0f, 1.0f);
            buttY = Mathf.Clamp(buttY, -1.0f, 1.0f);
        }

        // Moving normally
        else
        {
            targetMove = distance * moveSpeed;
            // targetMove is a velocity per second, while targetRotation is scaled by deltaTime
            // into degrees for this step.
            targetRotation = rotation * Time.deltaTime * turnSpeed;
            pitch += distance * pitchMovementAdjustment * Time.deltaTime;
        }
        
        pitch -= pitchInput * Time.deltaTime * upperBodyMultiplier;
        yaw += yawInput * Time.deltaTime * upperBodyMultiplier;
        pitch = Mathf.Clamp(pitch, -2f, 2f);
        yaw = Mathf.Clamp(yaw, -1.0f, 1.0f);

        // Pitch adds buttY while yaw adds buttX
        float localButtY = -pitch + buttY;
        float localButtX = yaw + buttX;
        
        Vector3 capsulePosition = GetComponent<CapsuleCollider>().center;
        GetComponent<CapsuleCollider>().center = new Vector3(localButtX, capsulePosition.y, capsulePosition.z);

        bool wasStable = isStable;
        // Local angles wrap to 0 to 360, so values above 360 minus recoveryAngle are small
        // negative tilts. With a recoveryAngle of 45, x at 350 is upright and x at 50 is not.
        isStable = ((transform.localEulerAngles.x < recoveryAngle || transform.localEulerAngles.x > 360 - recoveryAngle) && ((transform.localEulerAngles.z) < recoveryAngle || transform.localEulerAngles.z > 360 - recoveryAngle));
        // A tank that has just come upright always takes the steering branch. One already upright
        // also needs both offsets inside buttImbalanceLevel, or it gets pushed even while level.
        if ((!wasStable && isStable) || (wasStable && isStable && ((Mathf.Abs(localButtX) < buttImbalanceLevel && Mathf.Abs(localButtY) < buttImbalanceLevel))))
        {
            if (!wasStable)
            {
				buttX = Mathf.Clamp(buttX, -buttImbalanceLevel, buttImbalanceLevel);
				buttY = Mathf.Clamp(buttY, -buttImbalanceLevel, buttImbalanceLevel);
            }

            // LerpAngle clamps its factor, so the body eases from the captured tilt to level over
            // the first second of stability while yaw advances by targetRotation.
            rigidBody.rotation = Quaternion.Euler(new Vector3(Mathf.LerpAngle(correctionSourceX, 0, correctionTimer), transform.localEulerAngles.y + targetRotation, Mathf.LerpAngle(correctionSourceZ, 0, correctionTimer)));
            Vector3 linearVelocity = transform.TransformDirection(new Vector3(0, 0, targetMove));
            // Keeping the vertical velocity lets gravity still act while horizontal motion is set
            // directly.
            linearVelocity.y = rigidBody.velocity.y;
            rigidBody.velocity = linearVelocity;
            rigidBody.constraints = RigidbodyConstraints.FreezeRotation;
            correctionTimer += Time.deltaTime;
            imbalanceTimer = 0.0f;
        }

        else
        {
            Vector3 forceDirection;
            if (buttGrabbed)
            {
                forceDirection = transform.TransformDirection(new Vector3(rotation * 1, 0, distance * 1));
            }

            else
            {
                Vector2 upperBodyInput = new Vector2(yaw, pitch);
                upperBodyInput.Normalize();
                // Normalizing gives the push a fixed size regardless of lean, and pitch is doubled
                // and inverted along z.
                forceDirection = transform.TransformDirection(new Vector3(upperBodyInput.x * 1, 0, -upperBodyInput.y * 2));
            }

            Vector3 forcePoint = transform.position + new Vector3(0, 1.5f, 0);            
            // Freeing x and z rotation while pushing 1.5 units above the position lets the force
            // tip the body.
            rigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
            rigidBody.AddForceAtPosition(forceDirection, forcePoint);
            
            Debug.DrawRay(forcePoint, forceDirection, Color.red);
            Debug.DrawLine(transform.position, forcePoint);

            correctionTimer = 0;
            correctionSourceX = rigidBody.rotation.eulerAngles.x;
            correctionSourceZ = rigidBody.rotation.eulerAngles.z;
            imbalanceTimer += Time.deltaTime;
        }

        if (coffeeHUD)
        {
            // Shows the respawn prompt once the tank has been off balance for more than 5 seconds
            // in a row.
            coffeeHUD.SendMessage("ShowRespawn", imbalanceTimer > 5.0f);
        }

        if (this.controller != null)
        {
			this.controller.SetFloat("MoveSpeed", targetMove);
			this.controller.SetFloat("TurnSpeed", targetRotation);
			this.controller.SetFloat("Pitch", pitch);
			this.controller.SetFloat("Yaw", yaw);
			this.controller.SetFloat("ButtX", buttX);
			this.controller.SetFloat("ButtY", buttY);
		}
    }
}
