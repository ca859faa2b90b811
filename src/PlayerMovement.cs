using UnityEngine;

[RequireComponent (typeof(CharacterController))]

public class PlayerMovement : MonoBehaviour 
{
    public enum CharacterAnimationState {
        idle,
        walk,
        jump,
        die
    }

    public CharacterAnimationState charState;
    public string name = "P1";
    public float speed = 6.0f;
    public float climbSpeed = 6.0f;
    float jumpSpeed = 8.0f;
    float gravity = 20.0f;
    int maxJumps = 2;

    private tk2dSprite theSprite;
    private tk2dSpriteAnimator animSprite;

    private float xScale;
    private float initGrav;
    private int numJumps;
    private bool faceRight;
    private bool onWall;
    private Vector3 moveDirection = Vector3.zero;
    private CharacterController controller;
    private bool touchControls = false;
    private float antiBump = 0.75f;
    private float xChanger = 0.0F;
    private string hover;
    private bool makeJump = false;
    private CameraMain cam;

    public bool OUYA = false;
    private GameObject curLadder = null;
    public float ladderSnapOffset = 0.5f;
    public bool canMove = true;

    Transform activePlatform; // The platform that we are on.
    Vector3 activeLocalPlatformPoint; // The local coordinates for our point in the platform space 
    Vector3 activeGlobalPlatformPoint;// The global point for our point in the platform space: position
    Vector3 lastPlatformVelocity;
    Quaternion activeLocalPlatformRotation; // The local rotation in the platform space
    Quaternion activeGlobalPlatformRotation; // The global rotation in the platform space

	private bool startedLevel = false;
	bool climbingLadder = false;
    bool jumpSound = false;

    void Awake()
    {
        if (gameObject.name == "Player1") 
        {
            cam = GameObject.Find("Player1Camera").GetComponent<CameraMain>();
        }
        else 
        {
            cam = GameObject.Find("Player2Camera").GetComponent<CameraMain>();
        }

        if (Input.multiTouchEnabled == true)
        {
        }

        controller = GetComponent<CharacterController>();
        animSprite = GetComponent<tk2dSpriteAnimator>();
        theSprite = GetComponent<tk2dSprite>();
        faceRight = true;
        xScale = theSprite.scale.x;
    }

    void Start ()
	{		
		initGrav = gravity;
        curLadder = null;
        ladderSnapOffset = 0.5f;
    }

    void CameraChecker(bool canMove)
    {
        if (!canMove)
        {
            cam.GUI.enabled = false;
            cam.MipMap.enabled = true;
            cam.Main.enabled = false;
        }
        else
        {
            cam.GUI.enabled = true;
            cam.MipMap.enabled = false ;
            cam.Main.enabled = true;
        }
    }

	void Update()
	{
        // X button toggles movement, but not after death has locked it
        if(Input.GetButtonDown(InputManager.X) && charState != CharacterAnimationState.die)
        {
            // Freezing swaps to the overview camera; unfreezing restores the main and GUI cameras.
            canMove = !canMove;

            if (!canMove) {
                charState = CharacterAnimationState.idle;
                moveDirection.x = 0;
            }
            CameraChecker(canMove);
        }

        if (canMove)
        {
            // Check if grounded; if so, reset values
            if (controller.isGrounded)
            {
                climbingLadder = false;

                // If jumps were missing, play landing sound
                if (numJumps > 0)
                {
                    // Guarded because a SoundManager may not exist in the scene yet.
                    if (SoundManager.inst)
                    {
                        SoundManager.inst.PlayLand();
                    }
                    numJumps = 0;
                }

                if (!touchControls)
                {
                    // The small constant downward push keeps the controller pressed against the
                    // ground so isGrounded stays true on slopes and edges.
                    moveDirection = new Vector3(Input.GetAxis(InputManager.LHOR), -antiBump, 0);
                }

                // Converts local input to world space before scaling; with antiBump 0.75 and speed
                // 6 the downward push becomes 4.5 units per second.
                moveDirection = transform.TransformDirection(moveDirection);
                moveDirection *= speed;

                // Set idle state (if move < 0.1)
                if (Mathf.Abs(moveDirection.x) < 0.1)
                {
                    charState = CharacterAnimationState.idle;
                }
                // Else, set to walking (if moving)
                else
                {
                    charState = CharacterAnimationState.walk;
                }
            }
            // Else, set to jump animation state. Also allow for horizontal movement in air
            else
            {
                charState = CharacterAnimationState.jump;
                if (!climbingLadder)
                {
                    moveDirection.x = Input.GetAxis(InputManager.LHOR);
                    moveDirection.x *= speed;
                }
            }

            // Ladder mechanics
            // Check for vertical input along with colliding with the ladder. Used to initially mount
            if (!climbingLadder && // Check if not climbing already
                Mathf.Abs(Input.GetAxis(InputManager.LVER)) > 0.1f && // Check for vertical input
                curLadder != null) // Check for a TriggerCollider
            {
                climbingLadder = true; 
                gravity = 0;
                // Snaps the player horizontally onto the ladder's x plus ladderSnapOffset, keeping
                // the current y and z so the mount does not teleport vertically. Needs a parent
                // transform.
                Vector3 temp = transform.parent.InverseTransformPoint
                    (transform.parent.TransformPoint(curLadder.transform.position));
                temp.x += ladderSnapOffset;
                temp.y = transform.position.y;
                temp.z = transform.position.z;
                transform.position = temp;
                moveDirection.x = 0;
                if (Input.GetAxis(InputManager.LVER) > 0)
                {
                    // A small upward nudge lifts the controller off the ground this frame, so
                    // isGrounded does not immediately clear climbingLadder on the next frame.
                    moveDirection.y = 0.1f;
                }
            }
            // If climbing, check for vertical input
            else if (climbingLadder)
            {
                gravity = 0;
                moveDirection.y = Input.GetAxis(InputManager.LVER) * climbSpeed;
                moveDirection.x = 0;
            }
            // Else, restore the gravity that the ladder took away (water keeps its own)
            else if (gravity == 0)
            {
                gravity = initGrav;
                climbingLadder = false;
            }

            // Check for attempt to jump
            Jumping();
        }
        // If player cannot move, but is climbing, freeze him
        else if (climbingLadder)
        {
            moveDirection.y = 0;
        }

        // If climbing, but the colliders are null, stop
        if (climbingLadder && curLadder == null)
        {
            gravity = initGrav;
            climbingLadder = false;
        }

        // If off the ground, detach from the platform
        if (!controller.isGrounded)
        {
            // Leaving the ground drops the platform link; OnControllerColliderHit sets it again on
            // landing.
            activePlatform = null;

            // Add gravity
            moveDirection.y -= gravity * Time.deltaTime;
        }
        // Else, sound is allowed to play again
        else
        {
            // Jump sound is re-armed only while grounded.
            jumpSound = false;
        }

        // Perform movement
        MoveCharacter();

        DetectDirection();

        // Run animations
        RunAnimation();
	}

    // Change character scale depending on direction
    public void DetectDirection()
    {
        // The 0.5 dead zone keeps the last facing when horizontal speed is near zero.
        float x = moveDirection.x;
        Vector3 v;

        // Change direction from left or right
        if (x >= 0.5f)
        {
            faceRight = true;
            v = theSprite.scale;
            v.x = xScale;
            theSprite.scale = v;
        }
        else if (x <= -0.5f)
        {
            faceRight = false;
            v = theSprite.scale;
            v.x = -xScale;
            theSprite.scale = v;
        }

    }
	
	void OnTriggerStay(Collider c)
	{
        // Check for Ladder tag and only pick a ladder while not climbing
        if (c.gameObject.tag == "Ladder" && !climbingLadder)
		{
            curLadder = c.gameObject;
		}
	}

    void OnTriggerExit(Collider c)
    {
        if (c.gameObject.tag == "Ladder")
        {
            curLadder = null;
        }
    }

	public void Jumping()
	{
		// Allow for the jump button to stop a player's descent
		if (gravity < initGrav)
		{
			// Pressing jump while gravity is reduced (climbing or in water) restores full gravity
			// and leaves the ladder. If both jumps were spent, one is given back so the player can
			// still jump off.
			if (Input.GetButtonDown(InputManager.Y) || makeJump)
			{
			    gravity = initGrav;
				climbingLadder = false;
                if (numJumps == maxJumps)
				{
                    numJumps--;
                }
			}
		}

		// If numJumps not at maximum, allow change.
		if (numJumps != maxJumps)
		{
			
			// If player touching ground (no numJumps), make numJumps 1 and add vertical force
			// If jump input
			if (Input.GetButtonDown(InputManager.Y) || makeJump)
			{
				numJumps++;
				moveDirection.y = jumpSpeed;
                makeJump = false;
				// Play jump sound if not played already
                if (numJumps >= maxJumps && !jumpSound) {
                    // Guarded like the landing sound, as a SoundManager may not exist.
                    if (SoundManager.inst)
                        SoundManager.inst.PlayJump();
                    jumpSound = true;
                }
			}
		}
	}

    private void MoveCharacter()
    {
        // Use this to attach Player to a moving platform
        if (activePlatform != null)
        {
            // Moves the player by how far its stored contact point moved with the platform since
            // last frame, so the player rides along before its own movement is applied.
            Vector3 newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
            Vector3 moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);
            if (moveDistance != Vector3.zero)
                controller.Move(moveDistance);

            // Velocity is the platform displacement per frame; for example a 0.1 unit shift at
            // 0.02 seconds per frame gives 5 units per second.
            lastPlatformVelocity = (newGlobalPlatformPoint - activeGlobalPlatformPoint) / Time.deltaTime;

            Quaternion newGlobalPlatformRotation = activePlatform.rotation * activeLocalPlatformRotation;
            Quaternion rotationDiff = newGlobalPlatformRotation * Quaternion.Inverse(activeGlobalPlatformRotation);

			// Prevent rotation of the local up vector
			rotationDiff = Quaternion.FromToRotation(rotationDiff * transform.up, transform.up) * rotationDiff;

			transform.rotation = rotationDiff * transform.rotation;
        }
        else
        {
            lastPlatformVelocity = Vector3.zero;
        }

        // Perform Character's movement using CharacterController
        controller.Move(moveDirection * Time.deltaTime);

        // Allow for player to be attached to platform while moving on platform
        if (activePlatform != null)
        {
            // The contact point is recorded after moving, both in world and platform space, so
            // next frame's difference reflects platform motion only.
            activeGlobalPlatformPoint = transform.position;
            activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
            activeGlobalPlatformRotation = transform.rotation;
            activeLocalPlatformRotation = Quaternion.Inverse(activePlatform.rotation) * transform.rotation;
        }
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Check to see if the new player position is on a platform
        // Thus, the user is on a platform
        // Make sure to check Y value as well as falling down before allowing to have the player set on the platform
        if (hit.moveDirection.y < -0.9)
        {
            if (hit.normal.y > 0.5)
            {
                activePlatform = hit.collider.transform;
            }
        }

        // If above platform, stop the upward force
        // change the state to falling.
        if ((controller.collisionFlags & CollisionFlags.Above) != 0)
        {
            moveDirection.y -= gravity * Time.deltaTime;
        }
    }

    void OnGUI()
	{
        if (touchControls == true)
        {
        }
	}
    
	void ManualLeft()
	{
		xChanger = -1;
	}
	
	void ManualRight()
	{
		xChanger = 1;
	}
	
	void ManualStop()
	{
		xChanger = 0;
	}

    void RunAnimation()
    {
        if (animSprite == null)
            return;

        switch (charState)
        {
            case CharacterAnimationState.idle:
                if (animSprite.CurrentClip.name != "Idle")
                    animSprite.Play("Idle");
                break;

            case CharacterAnimationState.walk:
                if (animSprite.CurrentClip.name != "Run")
                    animSprite.Play("Run");
                break;

            case CharacterAnimationState.jump:
                if (animSprite.CurrentClip.name != "Jump")
                    animSprite.Play("Jump");
                break;

            case CharacterAnimationState.die:
                if (animSprite.CurrentClip.name != "Die")
                    animSprite.Play("Die");
                break;
        }
    }

    void MakeJump()
    {
        if (numJumps != maxJumps)
        {
            makeJump = true;
        }
    }

    /// <summary>
    /// Sets gravity, plays the die animation and locks movement, so Update no longer reads input.
    /// </summary>
    void ChangeGravity(float chg)
    {
        gravity = chg;
        charState = CharacterAnimationState.die;
        canMove = false;
    }

    /// <summary>
    /// Water lowers jump, run speed and gravity; OutWater resets them to the default values.
    /// </summary>
    void InWater()
    {
        jumpSpeed = 5.0f;
        speed = 2.0f;
        gravity = 2.0f;
    }

    void OutWater()
    {
        jumpSpeed = 8.0f;
        speed = 6.0f;
        gravity = 20.0f;
    }
}
