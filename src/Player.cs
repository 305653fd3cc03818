using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#if UNITY_EDITOR
using UnityEditor;
#endif

// defines a npc in the game world
public class Player : NPC
{
    public static Player m_This;

    // Bool for inverting controls
    [HideInInspector]
    public bool m_Inverted = true;

    // Crowd reaction when starting photo
    public AudioSource m_CrowdAudioSource;

    // Camera focus node guide
    public GameObject m_CameraFocusPrefab;

    public ParentCameraController m_FirstPersonViewController;

    // player input
    private bool m_IsSwipedDown;
    private bool m_EnableWalking = true;
    public float m_TouchRange;
    private float _MovementSpeed;
    public float m_MovementSpeed { get { return _MovementSpeed; } }
    public float m_FollowNPCCollisionDistance = 1f;

    public Transform m_ObjectAttachBone;
    public GameObject m_LanternGameObject;

    public GameObject m_CameraGameObject;
    public Transform m_HeadTransform;

    public static bool m_PlayerRunEnabled = true;
    private float m_UsedIdleToMovingDelay;
    private float m_UsedSampleDelay;
    private float m_PlayerAnimTimer;
    private Vector3 m_MoveDirection = Vector3.zero;
    private Vector3 m_TouchDirection;
    private Vector3 m_LastTouchPosition;
    private Vector2 m_SampledInput; 
    private enum PlayerAnimationState
    {
        Idle,
        SampleInitialDirection,
        TransitionToMoving,
        Moving,
        TransitionToIdle
    };
    private PlayerAnimationState m_PlayerAnimationState;

    // player input tracking
    private InputManager.InputDetails m_TrackedWalkInput;

    // Player animation control

    private IEnumerator m_LayerWeightResetCoroutine;
    private static bool m_ExitLayerWeightCoroutineFlag = false;

    private enum CardinalDirection
    {
        North,
        NorthEast,
        East,
        SouthEast,
        South,
        SouthWest,
        West,
        NorthWest,
        Total
    }

    private enum KeyPressed
    {
        None,
        HeldW,
        HeldA,
        HeldS,
        HeldD
    };

    // Cardinal direction to degree values for animation browser
    private int[] m_CardinalDirValues = { 0, 45, 90, 135, 180, -135, -90, -45, -1 };

    // Animation times that correlate with the cardinal directions
    // for playing animations to target angles with quaternion rotations
    private float[] m_AnimationTimes = { 0.0f, 0.0f, 38.0f, 42.0f, 42.0f, 27.0f, 25.0f, 0.0f, 0.0f };

    // Initial cardinal direction when movement starts
    private CardinalDirection m_InitialMoveDir = CardinalDirection.Total;

    // Initial angle value when movement starts
    private int m_InitialMoveAngle;

    // Initial time value when movement starts
    private float m_InitialTime;

    private KeyPressed m_KeyHeld = KeyPressed.None;

    // Maintains the value of touch direction when no new more information
    // is being supplied
    private Vector2 m_MaintainedTouchDirection = Vector2.zero;

    // Tracks if player is touching screen
    public bool m_IsTouched = false;

    // target rotation value for the characters
    private Quaternion targetDirection = Quaternion.identity;

    // Hashed animation bindings
    private static int ROCK_START = Animator.StringToHash("IsRockThrowing");
    private static int ROCK_FORCE = Animator.StringToHash("ThrowPower");
    private static int FORCE_IDLE = Animator.StringToHash("ForceIdle");

    // Difference between angles for movement
    private float anglediff;

    // Camera controls
    public float m_MaxRotationAngleX = 50.0f;
    public float m_MaxRotationAngleY = 30.0f;
    public float m_MaxCameraSpeedX = 20.0f;
    public float m_MaxCameraSpeedY = 20.0f;
    public float m_BoundX;
    public float m_BoundY;
    private float m_TouchLookSensitivity = 30.0f;
    private float m_TouchZoomSensitivity = 25.0f;
    public float m_MouseLookSensitivity = 1.0f;
    public float m_MouseZoomSensitivity = 1.0f;
    public float m_MouseFocusSensitivity = 1.0f;
    public float m_ExposureSpeed = 1f;

    public bool m_HeldDown;
    public bool m_BlockPhotographyInput;
    public bool m_IsRandomizedPositon;

    // origin for touch movement
    private Vector2 m_TouchOrigin = Vector2.zero;

    private QuaternionAnimator m_CameraLookSampler = new QuaternionAnimator();
    // sampled rotation factors
    private Quaternion lastQuat = Quaternion.identity;
    private Quaternion tempQuat = Quaternion.identity;
    private Quaternion oldQuat = Quaternion.identity;
    private float angleX;
    private float angleY;

    // Creates the Exposure rectangle boundries
    private float minSnapshotAreaX;
    private float maxSnapshotAreaX;
    private float minSnapshotAreaY;
    private float maxSnapshotAreaY;
    // Has the TAKE PHOTO button been touched
    public bool m_IsExposing;
    // Trying to zoom?
    private bool m_IsZooming;

    // Input.Delta values
    private float m_InputDelta;
    private float m_LastDelta;

    // Mouse controls
    private float mouseX;
    private float mouseY;

    // Nodes the player controls for photography mechanics
    public PhotographyNode m_FirstPersonPhotographyNode;

    // Original rotation value for clamping movement
    [HideInInspector]
    public Quaternion m_OriginalRotation;

    // Flag for telling the player we need to bounce back to the original
    // rotation
    private bool m_Reverting;
    // Values to store the angles gotten from the intro cutscene
    private float angleReachedX;
    private float angleReachedY;

    // Player is controlling the camera in photography mode
    private bool _PhotographyEnabled;
    public bool m_PhotographyEnabled
    {
        get { return _PhotographyEnabled; }
        set
        {
            _PhotographyEnabled = value;
            if (HUD.m_This != null)
                HUD.m_This.m_PhotographyModeButton.interactable = value;
        }
    }

    private float m_TargetZoomDrag;
    private float m_CurrentZoomDrag;

    // Rock prefab for spawning
    [HideInInspector]
    public Rock m_RockPrefab;

    // Physical rock in hand the player is using
    public string m_OnRockThrowingCancelledAct;
    public string m_OnRockThrowingStartAct;
    public Transform m_HandTransform;

    private RockThrowingState m_State = RockThrowingState.Idle;

    // Tracked rock object
    private Rock m_CurrentRock;

    public bool m_DisableFreeInRockThrowing { get; set; }

    private bool _RockThrowingEnabled;
    public bool m_RockThrowingEnabled
    {
        get { return _RockThrowingEnabled; }
        set
        {
            _RockThrowingEnabled = value;
        }
    }

    private InputManager.InputDetails m_DragInput;
    // time that drag input started
    private float m_DragStartTime;

    // targets for the rock path
    private List<DestructibleObject> m_Targets;
    // min target distance
    private float m_MinTargetDistance;
    // max target distance
    private float m_MaxTargetDistance;
    // Force values based on distance fired
    private float m_MinPowerKeyboard;
    private float m_MaxPowerKeyboard;

    // rock throwing mouse support
    [HideInInspector]
    public bool m_RockAutoAim;
    private float m_RockMouseLastPos;
    private float m_RockMouseDelta = 1f;
    private bool m_RockThrowingHeld;

    static Player()
    {
        ROCK_START = Animator.StringToHash("IsRockThrowing");
        ROCK_FORCE = Animator.StringToHash("ThrowPower");
        FORCE_IDLE = Animator.StringToHash("ForceIdle");
        m_PlayerRunEnabled = true;
    }

    public static bool Exists()
    {
        return m_This != null;
    }

    public static Vector3 Position()
    {
        return (m_This != null) ? m_This.transform.position : Vector3.zero;
    }

    public static Vector3 MoveDirection()
    {
        return (m_This != null) ? m_This.m_MoveDirection : Vector3.one;
    }

    protected override void Awake()
    {
        base.Awake();
        m_This = this;

        m_BoundX = m_MaxRotationAngleX - 10.0f;
        m_BoundY = m_MaxRotationAngleY - 10.0f;
        // Creates the exposure rectangle boundries
        minSnapshotAreaX = Screen.width / 2 - 150;
        maxSnapshotAreaX = Screen.width / 2 + 150;
        minSnapshotAreaY = Screen.height / 2 - 150 - 37.5f;
        maxSnapshotAreaY = Screen.height / 2 + 150 - 37.5f;
        // Resets target
        m_TouchOrigin = new Vector2(Screen.width / 2, Screen.height / 2);

        EventManager.OnResolutionChanged += OnResolutionChanged;
        OnResolutionChanged();
    }
    public static NPCState PlayerState
    {
        get
        {
            return m_This.m_NPCState;
        }
        set
        {
            switch (value)
            {
                case NPCState.Photography:
                    m_This.ChangeStatePhotography();
                    break;
                case NPCState.InCinematic:
                    m_This.ChangedStateInCinematic();
                    break;
                case NPCState.RockThrowing:
                    m_This.ChangeStateRockThrowing();
                    break;
                case NPCState.Escort:
                    m_This.ChangeStateEscort();
                    break;
                case NPCState.Prompt:
                    break;
                case NPCState.FocusExposure:
                    m_This.ChangeStateFocusExposure();
                    break;
                default:
                    m_This.ChangeStateFree();
                    break;
            }
            m_This.m_NPCState = value;
        }
    }

    protected override void Update()
    {
        // reset input
        m_SampledInput = Vector3.zero;

        base.Update();
    }

    protected override void Update_Free()
    {
        if (Globals.m_ActiveControlMethod == ControlMethod.MouseKeyboard)
            UpdateWalkInput_WASD();
        else
            UpdateWalkInput_Controller();
        // Something is being touched?
        var allInputs = InputManager.GetAllInputs();
        if (allInputs != null && allInputs.Length > 0)
        {
            UpdateWalkInput_Touch();
        }

        if (m_CurrentRock != null)
        {
            Destroy(m_CurrentRock.gameObject);
        }
    }

    public Vector3 GetTouchOrigin()
    {
        return m_TouchOrigin;
    }

    public Vector2 GetSampledInput()
    {
        return m_SampledInput;
    }

    private void UpdateWalkInput_WASD()
    {
        Vector3 direction = new Vector3();

        if (!PlayerCamera.m_This.m_MaintainDirection)
        {
            if (Input.GetKey(KeyCode.W))
            {
                direction.y++;
                m_KeyHeld = KeyPressed.HeldW;
            }

            if (Input.GetKey(KeyCode.A))
            {
                direction.x--;
                m_KeyHeld = KeyPressed.HeldA;
            }

            if (Input.GetKey(KeyCode.S))
            {
                direction.y--;
                m_KeyHeld = KeyPressed.HeldS;
            }

            if (Input.GetKey(KeyCode.D))
            {
                direction.x++;
                m_KeyHeld = KeyPressed.HeldD;
            }
        }
        else
        {
            Vector3 refDir = Vector3.zero;

            if (m_KeyHeld == KeyPressed.HeldW && Input.GetKey(KeyCode.W))
            {
                direction.y++;
                if (Input.GetKey(KeyCode.A))
                    direction.x--;
                if (Input.GetKey(KeyCode.S))
                    direction.y--;
                if (Input.GetKey(KeyCode.D))
                    direction.x++;
            }
            else if (m_KeyHeld == KeyPressed.HeldS && Input.GetKey(KeyCode.S))
            {
                direction.y++;
                if (Input.GetKey(KeyCode.W))
                    direction.y--;
                if (Input.GetKey(KeyCode.A))
                    direction.x++;
                if (Input.GetKey(KeyCode.D))
                    direction.x--;
            }
            else if (m_KeyHeld == KeyPressed.HeldD && Input.GetKey(KeyCode.D))
            {
                direction.y++;
                if (Input.GetKey(KeyCode.W))
                    direction.x++;
                if (Input.GetKey(KeyCode.A))
                    direction.y--;
                if (Input.GetKey(KeyCode.S))
                    direction.x--;
            }
            else if (m_KeyHeld == KeyPressed.HeldA && Input.GetKey(KeyCode.A))
            {
                direction.y++;
                if (Input.GetKey(KeyCode.W))
                    direction.x++;
                if (Input.GetKey(KeyCode.S))
                    direction.x--;
                if (Input.GetKey(KeyCode.D))
                    direction.y--;
            }
        }

        direction.Normalize();

        // If there is no input being supplied reset
        if (direction == Vector3.zero)
        {
            if (PlayerCamera.m_This.m_MaintainDirection)
                PlayerCamera.m_This.m_MaintainDirection = false;

            m_KeyHeld = KeyPressed.None;
        }

        if (Input.GetKey(KeyCode.LeftShift) && m_PlayerRunEnabled)
        {
            direction *= Globals.GAMEDATA.m_PlayerRunSpeed / Globals.GAMEDATA.m_PlayerWalkSpeed;
        }

        m_SampledInput = direction;

        if (Input.GetKeyDown(KeyCode.C))
        {
            ExecutePhotography();
        }

        if (Input.GetKeyDown(KeyCode.E) && m_RockThrowingEnabled && PlayerState != NPCState.RockThrowing)
        {
            ForceIdle();
            PlayerState = NPCState.RockThrowing;
        }
    }

    private void UpdateWalkInput_Controller()
    {
        // record axis values from the controller stick
        Vector3 direction = new Vector3(ControllerInputManager.GetAxis("L_XAxis"), ControllerInputManager.GetAxis("L_YAxis"), 0f);

        Vector3 clampedDirection = Vector3.ClampMagnitude(direction, 1f);

        if (ControllerInputManager.GetButtonHeld("B") && m_PlayerRunEnabled)
        {
            clampedDirection *= Globals.GAMEDATA.m_PlayerRunSpeed;
        }
        else
        {
            clampedDirection *= 0.5f;
        }

        m_SampledInput = clampedDirection;
    }

    // Gets the sampled touch input
    private void UpdateWalkInput_Touch()
    {
        Vector3 direction = Vector3.zero;
        float magnitude = 0;

        // Tracks the first input
        if (m_TrackedWalkInput == null)
        {
            if (InputManager.GetAllInputs().Length > 0)
                m_TrackedWalkInput = InputManager.GetAllInputs()[0];
            else
            {
                m_TrackedWalkInput = null;
                m_IsTouched = false;
            }
        }

        if (m_TrackedWalkInput != null)
        {
            m_IsTouched = true;
            switch (m_TrackedWalkInput.GetInputState())
            {
                case InputState.DownBegin:
                case InputState.Pending:
                    m_TouchOrigin = m_TrackedWalkInput.m_CurrentPosition;
                    m_LastTouchPosition = m_TrackedWalkInput.m_CurrentPosition;
                    break;
                case InputState.Down:
                case InputState.HoldBegin:
                case InputState.Hold:
                case InputState.Drag:
					if ( m_TrackedWalkInput.GetInputState() == InputState.Pending )
					{
						m_LastTouchPosition = m_TrackedWalkInput.m_CurrentPosition;
					}
                    m_TouchDirection = m_TrackedWalkInput.m_CurrentPosition - new Vector3(m_TouchOrigin.x, m_TouchOrigin.y, 0);

                    magnitude = m_TouchDirection.magnitude;
                    // Dead zone so joystick cannot be too sensitive
                    if (magnitude < 25f)
                        m_TouchDirection = Vector3.zero;

                    float playerRunMinDistance = Mathf.Min(Screen.width, Screen.height) * 0.25f;

                    // How much is moved
                    float delta = (m_TrackedWalkInput.m_CurrentPosition - m_LastTouchPosition).magnitude;

                    // Direction is being maintained
                    if (PlayerCamera.m_This.m_MaintainDirection)
                    {
                        // No more movement information is being supplied so
                        // continue to supply movement
                        if (delta <= 0.01f)
                        {
                            direction = m_MaintainedTouchDirection.normalized;
                            direction.Normalize();
                        }
                        // If there is movement information, stop
                        // maintaining direction
                        else
                        {
                            PlayerCamera.m_This.m_MaintainDirection = false;
                        }
                    }
                    // Not maintaining, supply directions
                    else
                    {
                        direction = m_TouchDirection.normalized;
                        // Keep this direction, to be maintained
                        m_MaintainedTouchDirection = m_TouchDirection;
                    }
                    // The player is supplying directions and running speed is
                    // enabled
                    if (magnitude > playerRunMinDistance && m_PlayerRunEnabled)
                    {
                        float playerSpeedFactor = Globals.GAMEDATA.m_PlayerRunSpeed / Globals.GAMEDATA.m_PlayerWalkSpeed;
                        direction *= playerSpeedFactor;
                    }

                    m_LastTouchPosition = m_TrackedWalkInput.m_CurrentPosition;
                    break;
                case InputState.None:
                case InputState.CheckingTap:
                case InputState.Tap:
                case InputState.HoldEnd:
                case InputState.DragEnd:
                    m_TrackedWalkInput = null;
                    m_IsTouched = false;
                    // Stop maintaining direction
                    if (PlayerCamera.m_This.m_MaintainDirection)
                        PlayerCamera.m_This.m_MaintainDirection = false;
                    break;
            }
        }
        else
        {
            // make sure that this updates at least once
            m_IsTouched = false;
        }
        m_SampledInput = direction;
    }

    protected override void FixedUpdate_Free()
    {
        Vector3 scaledDir = PlayerCamera.FlattenedRight() * m_SampledInput.x + PlayerCamera.FlattenedForward() * m_SampledInput.y;

        _MovementSpeed = Mathf.Min(scaledDir.magnitude, 1f);

        // get the dot product with the character's rotation
        float leftRightDot = Vector3.Dot(scaledDir.normalized, transform.right);

        float forwardBackDot = Vector3.Dot(scaledDir.normalized, transform.forward);
        // handle the animation control based on whether or not the character is moving
        switch (m_PlayerAnimationState)
        {
            case PlayerAnimationState.SampleInitialDirection:
                _MovementSpeed = 1;
                // sample the movement input to get the Player to a valid rotation during the idle-to-moving transition
                m_PlayerAnimTimer += Time.fixedDeltaTime;
                if (m_PlayerAnimTimer > m_UsedSampleDelay)
                {
                    int animControlValue = 0;

                    CardinalDirection initialMoveDir = LRFBDotProductToCardinalDirection(leftRightDot, forwardBackDot);

                    m_PlayerAnimationState = PlayerAnimationState.TransitionToMoving;
                    m_PlayerAnimTimer = 0;
                    m_InitialMoveDir = initialMoveDir;
                    m_InitialMoveAngle = m_CardinalDirValues[(int)initialMoveDir];
                    m_InitialTime = m_AnimationTimes[(int)initialMoveDir];

                    m_Animator.SetInteger(NPC.IDLETOWALKDIR, animControlValue);
                }
                break;
            case PlayerAnimationState.Moving:
                if (_MovementSpeed < 0.1f)
                {
                    m_PlayerAnimationState = PlayerAnimationState.TransitionToIdle;
                    break;
                }
                m_MoveDirection = scaledDir * Globals.GAMEDATA.m_PlayerWalkSpeed;
                m_MoveDirection.y = 0;
                // keep the Y level from affecting the move direction
                m_MoveDirection.y = 0;
                if (!m_Animator.IsInTransition(0) || m_Animator.GetInteger(NPC.IDLETOWALKDIR) == 0)
                {
                    // rotate towards the movement direction
                    Quaternion newQuat = Quaternion.LookRotation(m_MoveDirection, Vector3.up);

                    transform.rotation = Quaternion.Slerp(transform.rotation, newQuat, Globals.GAMEDATA.m_PlayerTurnSpeed * Time.fixedDeltaTime);
                }
                break;
            case PlayerAnimationState.Idle:
                m_PlayerAnimTimer = 0;
                m_Animator.SetInteger(NPC.IDLETOWALKDIR, -1);
                if (_MovementSpeed > 0.1f)
                {
                    m_PlayerAnimationState = PlayerAnimationState.SampleInitialDirection;
                }
                else
                {
                    m_MoveDirection = Vector3.zero;
                    _MovementSpeed = 0;
                }
                break;
            case PlayerAnimationState.TransitionToMoving:
                m_PlayerAnimTimer += Time.fixedDeltaTime;
                // sample initial destination
                m_MoveDirection = scaledDir * Globals.GAMEDATA.m_PlayerWalkSpeed;
                // keep the Y level from affecting the move direction
                m_MoveDirection.y = 0;
                if (m_MoveDirection != Vector3.zero)
                    targetDirection = Quaternion.LookRotation(m_MoveDirection, Vector3.up);

                m_PlayerAnimationState = PlayerAnimationState.Moving;
                break;
            case PlayerAnimationState.TransitionToIdle:
                m_PlayerAnimationState = PlayerAnimationState.Idle;
                m_Animator.SetInteger(NPC.IDLETOWALKDIR, 0);
                break;
        }

        // gravity
        m_CharController.Move(new Vector3(0f, Physics.gravity.y * Time.fixedDeltaTime, 0f));

        // Implement NPC following movement rules
        if (m_NPCFollowRegestry != null && m_NPCFollowRegestry.Count > 0)
        {
            for (int i = 0; i < m_NPCFollowRegestry.Count; i++)
            {
                if (m_NPCFollowRegestry[i] == null)
                    continue;

                Vector3 dir = (transform.position - m_NPCFollowRegestry[i].position);
                if (dir.magnitude < m_FollowNPCCollisionDistance &&
                    Vector3.Dot(transform.forward, dir.normalized) < -0.5f)
                {
                    _MovementSpeed = 0;
                }
            }
        }

        m_Animator.SetFloat(NPC.MOVE_SPEED, _MovementSpeed);
    }

    // Convert directional input into a single animation control value
    private CardinalDirection LRFBDotProductToCardinalDirection(float LeftRightDot, float ForwardBackDot)
    {
        float leftRightAbsolute = Mathf.Abs(LeftRightDot);
        float forwardBackAbsolute = Mathf.Abs(ForwardBackDot);
        // North - Moving Forward
        if (ForwardBackDot >= 0.5f && leftRightAbsolute < 0.3f)
            return CardinalDirection.North;

        // South - Moving Backwards while looking Left
        if (ForwardBackDot <= -0.5f && leftRightAbsolute < 0.3f && LeftRightDot > 0.0f)
            return CardinalDirection.SouthEast;

        // South - Moving Backwards while looking Right
        if (ForwardBackDot <= -0.5f && leftRightAbsolute < 0.3f && LeftRightDot < 0.0f)
            return CardinalDirection.SouthWest;

        // East - Moving Right
        if (LeftRightDot >= 0.5f && forwardBackAbsolute < 0.3f)
            return CardinalDirection.East;

        // West - Moving Left
        if (LeftRightDot <= -0.5f && forwardBackAbsolute < 0.3f)
            return CardinalDirection.West;

        // NorthEast - Moving Forward Right
        if (ForwardBackDot > 0.0f && LeftRightDot > 0.0f)
            return CardinalDirection.NorthEast;

        // NorthWest - Moving Forward Left
        if (ForwardBackDot > 0.0f && LeftRightDot < 0.0f)
            return CardinalDirection.NorthWest;

        // SouthEast - Moving Backwards Right
        if (ForwardBackDot < 0.0f && LeftRightDot > 0.0f)
            return CardinalDirection.SouthEast;

        // SouthWest - Moving Backwards Left
        if (ForwardBackDot < 0.0f && LeftRightDot < 0.0f)
            return CardinalDirection.SouthWest;

        return CardinalDirection.North;
    }

    private void ChangeStateFree()
    {
        // Nothing tracked
        m_TrackedWalkInput = null;

        PlayerCamera.m_This.EnableDOF = false;

        if (PlayerCamera.m_This.cameraState != PlayerCamera.CameraState.Tween)
            PlayerCamera.m_This.cameraState = PlayerCamera.CameraState.Fixed;

        ActivatePlayerMesh(true);
        PhotographyOverlay.Close();
        // Show the camera and stop the cutscene
        HUD.m_This.m_PauseButton.gameObject.SetActive(true);
        HUD.m_This.m_PauseButton.transform.parent.gameObject.SetActive(true);
        HUD.m_This.m_PhotographyModeButton.interactable = m_PhotographyEnabled;
        m_ExitLayerWeightCoroutineFlag = false;
    }

    // player is being pushed left
    public void PlayImpactResponse_Left()
    {
        if (m_LayerWeightResetCoroutine == null)
        {
            m_Animator.SetInteger("ShoveLR", 1);

            m_Animator.SetTrigger("Shove");
            m_Animator.SetLayerWeight(1, 0.8f);
            m_LayerWeightResetCoroutine = ResetLayerWeightAfterSeconds(2);
            StartCoroutine(m_LayerWeightResetCoroutine);
        }
    }

    // player is being shoved right
    public void PlayImpactResponse_Right()
    {
        if (m_LayerWeightResetCoroutine == null)
        {
            m_Animator.SetInteger("ShoveLR", 2);

            m_Animator.SetTrigger("Shove");
            m_Animator.SetLayerWeight(1, 0.8f);
            m_LayerWeightResetCoroutine = ResetLayerWeightAfterSeconds(2);
            StartCoroutine(m_LayerWeightResetCoroutine);
        }
    }

    private IEnumerator ResetLayerWeightAfterSeconds(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        float maxLayerWeight = 0.8f;

        float transitionTime = 0.5f;
        float transitionDuration = 0;
        while (transitionTime > transitionDuration)
        {
            // exit early if we've been told about a hard state change
            // existing coroutine has also ended, make sure we don't keep a handle on it
            if (m_ExitLayerWeightCoroutineFlag)
            {
                m_LayerWeightResetCoroutine = null;
                yield break;
            }

            transitionDuration += Time.deltaTime;

            if (m_Animator.layerCount > 1)
            {
                // we've got animation variants to play, let's go ahead and take care of those now
                m_Animator.SetLayerWeight(1, Mathf.Lerp(maxLayerWeight, 0, transitionDuration / transitionTime));
            }

            yield return 0;
        }

        if (m_Animator.layerCount > 1)
        {
            // make sure the animation weight is set to 0 on exit
            m_Animator.SetLayerWeight(1, 0);
        }


        m_LayerWeightResetCoroutine = null;
        // reset the exit flag as well, might have been in error if we get this deep into the coroutine
        if (m_ExitLayerWeightCoroutineFlag)
        {
            m_ExitLayerWeightCoroutineFlag = false;
        }
    }

    private void ChangedStateInCinematic()
    {
        m_IsTouched = false;
        // Do the same behavior as free
        // Change Him back to Free when done
        ChangeStateFree();
        // Make the player idle
        m_Animator.SetFloat(NPC.MOVE_SPEED, 0);
        m_Animator.SetTrigger(NPC.FORCED_IDLE);
        if (m_LayerWeightResetCoroutine != null)
        {
            StopCoroutine(m_LayerWeightResetCoroutine);
        }
        // Stop responding to animations as well
        m_Animator.SetLayerWeight(1, 0);
        m_ExitLayerWeightCoroutineFlag = true;
        m_LayerWeightResetCoroutine = null;

        HUD.m_This.m_PhotographyModeButton.interactable = false;
        // Player is in photography mode?
        if (m_NPCState == NPCState.Photography ||
           m_NPCState == NPCState.FocusExposure)
        {
            // Disable Photography button in photographing mode
            if (m_PhotographyEnabled)
            {
                m_PhotographyEnabled = false;
            }

            PhotographyManager.ExitPhotography();
        }
    }

    // Activates the player mesh
    public void ActivatePlayerMesh(bool activate)
    {
        foreach (Transform children in m_This.transform)
        {
            if (children.name.Contains("mesh"))
            {
                children.gameObject.SetActive(activate);
            }
        }
    }

    // Prepare character for cut scene
    protected override void OnSceneStart()
    {
        base.OnSceneStart();

        GameObject temp = Object.Instantiate(m_CameraFocusPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        m_FirstPersonViewController = temp.GetComponent<ParentCameraController>();
        PhotographySounds tempSounds = temp.GetComponent<PhotographySounds>();
        tempSounds.m_LowFilter = PlayerCamera.m_This.m_Camera.GetComponent<AudioLowPassFilter>();
        tempSounds.m_ReverbFilter = PlayerCamera.m_This.m_Camera.GetComponent<AudioReverbFilter>();

        PlayerCamera.m_This.m_CameraSwayAnim = temp.transform.FindChild("PhotographySway").gameObject;
        PlayerCamera.m_This.m_CameraNode = PlayerCamera.m_This.m_CameraSwayAnim.transform.FindChild("SwayNode").gameObject;

        HUD.Open();
    }

    // Adjust touch range of the player
    private void OnResolutionChanged()
    {
        float dpi = Screen.height / Utilities.GetDPI();
        m_TouchRange = (1f / dpi) * Screen.height;
    }

    protected override void OnDestroy()
    {
        EventManager.OnResolutionChanged -= OnResolutionChanged;
        m_This = null;
        base.OnDestroy();
    }

    protected override void Update_Escort()
    {
        if (HUD.m_This.m_ShowPhotographyHUD && !GameManager.Paused())
        {
            UpdatePhotographyInput();
        }
    }

    private void ChangeStateEscort()
    {
        PlayerCamera.InitiatePhotography(m_This.m_FirstPersonViewController.transform.position,
        m_This.m_FirstPersonViewController.transform.rotation);

        oldQuat = m_This.m_FirstPersonViewController.transform.rotation;

        // Make the player invisible
        ActivatePlayerMesh(false);
    }

    #region PHOTOGRAPHY EVENTS
    public float InputDelta
    {
        get { return m_InputDelta; }
    }
    public float LastDelta
    {
        get { return m_LastDelta; }
    }

    protected override void Update_Photography()
    {
        if (PhotographyOverlay.m_This.m_ShowPhotographyHUD && !GameManager.Paused() &&
           PlayerState == NPCState.Photography)
        {
            UpdatePhotographyInput();
        }
    }

    protected override void FixedUpdate_Photography()
    {
    }
    #endregion

    #region FOCUS EXPOSURE
    protected override void Update_FocusExposure()
    {
        if (PhotographyOverlay.m_This.m_ShowPhotographyHUD && !GameManager.Paused() &&
           PlayerState == NPCState.FocusExposure)
        {
            UpdateFocusExposureInput();
        }
    }

    protected override void FixedUpdate_FocusExposure()
    {
    }
    #endregion

    // Input for snapping or zooming
    private void UpdatePhotographyInput()
    {
        var allInputs = InputManager.GetAllInputs();

        // One is always held down, can't have 0
        if (allInputs.Length == 0)
            m_IsZooming = false;

        if (allInputs.Length > 0)
        {
            // Player is pressing one touch? If so drag
            if (allInputs.Length == 1 && allInputs[0] != null)
            {
                // Defaults Target to Hold input before starting a touch
                // Therefore no more hold and drag fighting

                // Resets target on change
                if (m_IsZooming)
                {
                    m_TouchOrigin = allInputs[0].GetLastPosition();
                    m_IsZooming = false;
                }
                if (allInputs[0].GetInputState() == InputState.DragBegin)
                {
                    m_TouchOrigin = allInputs[0].GetLastPosition();
                }
                // Player is validly touching the screen and wants to move left and right
                if (allInputs[0].GetInputState() == InputState.Drag)
                {
                    float tempFOV = PlayerCamera.m_This.m_Camera.fieldOfView;
                    tempFOV /= Utilities.m_This.m_ScreenDiagonal;
                    tempFOV *= 3;

                    Vector3 tempOldPosition = allInputs[0].GetLastPosition();

                    Vector3 tempNewPosition = allInputs[0].m_CurrentPosition;

                    Vector3 tempDifference = tempNewPosition - tempOldPosition;

                    mouseY += tempDifference.x * tempFOV;
                    mouseX += -tempDifference.y * tempFOV;

                    mouseY = Mathf.Clamp(mouseY, -m_BoundX, m_BoundX);
                    mouseX = Mathf.Clamp(mouseX, -m_BoundY, m_BoundY);

                    Vector3 tempRotation = m_OriginalRotation.eulerAngles; ;

                    tempRotation.y += mouseY;
                    tempRotation.x += mouseX;

                    m_FirstPersonViewController.transform.rotation = Quaternion.Slerp(m_FirstPersonViewController.transform.rotation, Quaternion.Euler(tempRotation), Time.deltaTime * 10);
                }
            }
            // Player is pressing two simultaneously then zoom 
            if (allInputs.Length == 2)
            {
                m_IsZooming = true;

                // Define's length obtained from the two inputs's current potision
                if (allInputs[0] != null && allInputs[1] != null)
                {
                    // Distance tracking on the initial touches (finger 0 and finger 1)

                    Vector2 tPreviousPos0 = allInputs[0].GetLastPosition() - allInputs[0].GetDeltaPosition();
                    Vector2 tPreviousPos1 = allInputs[1].GetLastPosition() - allInputs[1].GetDeltaPosition();

                    float initDist = (tPreviousPos0 - tPreviousPos1).magnitude;
                    float currentDist = (allInputs[0].GetLastPosition() - allInputs[1].GetLastPosition()).magnitude;
                    float deltaDist = initDist - currentDist;

                    if (m_CurrentZoomDrag == -1)
                    {
                        m_CurrentZoomDrag = deltaDist;
                    }

                    m_CurrentZoomDrag = Mathf.Lerp(m_CurrentZoomDrag, deltaDist, Time.deltaTime * 10);

                    // Check to see if its valid input and to increment the scale with the delta time
                    if (allInputs[0].GetInputState() == InputState.Drag || allInputs[1].GetInputState() == InputState.Drag)
                    {
                        if (m_Inverted)
                        {
                            PlayerCamera.SetCameraZoom(m_CurrentZoomDrag * (1f / Utilities.GetDPI()) * m_TouchZoomSensitivity);
                        }
                        else
                        {
                            PlayerCamera.SetCameraZoom((-m_CurrentZoomDrag) * (1f / Utilities.GetDPI()) * m_TouchZoomSensitivity);
                        }
                    }
                }
            }
            // Reset
            else
            {
                m_CurrentZoomDrag = -1;
            }
        }

        PhotographyManager.ReticleUpdate();
    }

    // Input for focusing on subject when lingering on focus
    private void UpdateFocusExposureInput()
    {
        // Input of touching for Android
        if (Globals.m_ActiveControlMethod == ControlMethod.TouchScreen)
        {
            var allInputs = InputManager.GetAllInputs();
            if (allInputs.Length > 0)
            {

                if (allInputs[0].GetInputState() == InputState.Down ||
                   allInputs[0].GetInputState() == InputState.HoldBegin ||
                   allInputs[0].GetInputState() == InputState.Pending)
                {
                    if (!m_IsExposing)
                    {
                        if (allInputs[0].GetLastPosition().x > minSnapshotAreaX)
                        {
                            if (allInputs[0].GetLastPosition().x < maxSnapshotAreaX)
                            {
                                if (allInputs[0].GetLastPosition().y > minSnapshotAreaY)
                                {
                                    if (allInputs[0].GetLastPosition().y < maxSnapshotAreaY)
                                    {
                                        m_IsExposing = true;
                                        PlayerCamera.m_This.ResetExposure();
                                    }
                                }
                            }
                        }
                    }
                }
                else if (allInputs[0].GetInputState() == InputState.Hold ||
                        allInputs[0].GetInputState() == InputState.Drag)
                {
                    if (m_IsExposing)
                    {
                        PlayerCamera.m_This.SetExposure(m_ExposureSpeed * 3);
                    }
                }
                else if (allInputs[0].GetInputState() == InputState.HoldEnd ||
                        allInputs[0].GetInputState() == InputState.DragEnd)
                {
                    if (m_IsExposing)
                    {
                        PhotographyManager.Snapshot();
                    }
                }
            }
        }
        // Input for mouse and keyboard
        else if (Globals.m_ActiveControlMethod == ControlMethod.MouseKeyboard)
        {
            if (Input.GetMouseButtonDown(0) && !m_IsExposing)
            {
                if (Input.mousePosition.x > minSnapshotAreaX)
                {
                    if (Input.mousePosition.x < maxSnapshotAreaX)
                    {
                        if (Input.mousePosition.y > minSnapshotAreaY)
                        {
                            if (Input.mousePosition.y < maxSnapshotAreaY)
                            {
                                m_IsExposing = true;
                                PlayerCamera.m_This.ResetExposure();
                            }
                        }
                    }
                }
            }
            else if (Input.GetMouseButton(0) && m_IsExposing)
            {
                PlayerCamera.m_This.SetExposure(m_ExposureSpeed * 3);
            }
            else if (Input.GetMouseButtonUp(0) && m_IsExposing)
            {
                PhotographyManager.Snapshot();
            }
        }
        if (m_IsExposing)
        {
            if (Input.GetKey(KeyCode.Space))
            {
                PlayerCamera.m_This.SetExposure(m_ExposureSpeed * 3f);
            }
            else if (Input.GetKeyUp(KeyCode.Space))
            {
                Debug.Log("Key Up Space");
                PhotographyManager.Snapshot();
            }
        }
        PhotographyManager.ReticleUpdate();
    }

    // Sets the current state to photography
    private void ChangeStatePhotography()
    {
        m_IsTouched = false;
        if (m_IsRandomizedPositon)
        {
            mouseY = Random.Range(-m_BoundX * 0.8f, m_BoundX * 0.8f);
            mouseX = Random.Range(-m_BoundY * 0.8f, m_BoundY * 0.8f);
            Quaternion tempRot = m_OriginalRotation * Quaternion.AngleAxis(mouseY, Vector3.up) * Quaternion.AngleAxis(mouseX, Vector3.right);

            m_This.m_FirstPersonViewController.transform.eulerAngles = new Vector3(tempRot.eulerAngles.x, tempRot.eulerAngles.y, 0);
        }

        oldQuat = m_This.m_FirstPersonViewController.transform.rotation;

        PlayerCamera.InitiatePhotography(m_This.m_FirstPersonViewController.transform.position,
        m_This.m_FirstPersonViewController.transform.rotation);

        PlayerCamera.m_This.m_CameraSwayAnim.transform.position = m_This.m_FirstPersonViewController.transform.position;

        HUD.m_This.m_PhotographyModeButton.interactable = false;

        HUD.m_This.m_PauseButton.gameObject.SetActive(false);
        HUD.m_This.m_PauseButton.transform.parent.gameObject.SetActive(false);

        if (PlayerCamera.m_This.m_Swaying)
        {
            PlayerCamera.m_This.m_CameraSwayAnim.GetComponent<Animation>()["SwayAnim"].speed = PhotographyManager.m_This.m_SwaySpeedLook;
            PlayerCamera.m_This.m_CameraSwayAnim.transform.position += m_This.m_FirstPersonViewController.transform.forward * PhotographyManager.m_This.m_SwayDistance;
            PlayerCamera.m_This.m_CameraSwayAnim.transform.localScale = new Vector3(PhotographyManager.m_This.m_SwayMagnitudeLook, PhotographyManager.m_This.m_SwayMagnitudeLook, 1);
            PlayerCamera.m_This.m_CameraSwayAnim.GetComponent<Animation>().Play("SwayAnim");
        }
        m_IsExposing = false;
        PlayerCamera.m_This.SetFocusTarget();

        // Make the player idle
        m_Animator.SetFloat(NPC.MOVE_SPEED, 0);
        m_Animator.SetTrigger(FORCE_IDLE);

    }

    // Change state of player to focus exposure
    private void ChangeStateFocusExposure()
    {
        m_IsExposing = false;
    }

    // Photography Execution button
    public void ExecutePhotography()
    {
        if (m_PhotographyEnabled)
        {
            CameraManager.LockCursor(true);

            if (PlayerState != NPCState.Photography && PlayerState != NPCState.FocusExposure)
            {
                PlayerCamera.m_This.m_LastFOV = PlayerCamera.m_This.m_Camera.fieldOfView;
            }

            m_This.m_FirstPersonPhotographyNode.Execute();
            PlayerState = NPCState.Photography;
        }
    }

    public static void SetTargetDistances(float min, float max)
    {
        if (m_This == null)
            return;

        m_This.m_MinTargetDistance = min;
        m_This.m_MaxTargetDistance = max;
    }

    // Registers a target for the rock to snap to
    public static void RegisterTarget(DestructibleObject target)
    {
        if (m_This == null)
            return;

        if (m_This.m_Targets == null)
            m_This.m_Targets = new List<DestructibleObject>();

        m_This.m_Targets.Add(target);
    }

    protected override void Update_RockThrowing()
    {
        // Do something when the rock is picked up/Aim stuff
        if (m_State == RockThrowingState.Idle)
        {
            RockThrowInput();
        }

        // Detect when the E button has been lifted, if so return the player to idle
        if (Input.GetKeyUp(KeyCode.E) && !m_DisableFreeInRockThrowing)
        {
            m_RockThrowingHeld = false;
            if ( m_State != RockThrowingState.Throwing )
            {
                ForceIdle();
                Colosseum.PlayAct(m_OnRockThrowingCancelledAct);
            }
        }

        // If the key is not being held down and the player is not throwing
        // the force idle
        else if (!m_RockThrowingHeld && m_State != RockThrowingState.Throwing)
        {
            ForceIdle();
            Colosseum.PlayAct(m_OnRockThrowingCancelledAct);
        }
    }

    // Controls the input when the E button is being held down
    private void RockThrowInput()
    {
        // Throw input if there's a drag
        if (m_DragInput != null && m_DragInput.ShouldRemove())
        {
            m_DragInput = null;
        }

        if (m_DragInput == null)
        {
            m_DragInput = InputManager.GetFirstInput(InputState.DragBegin, 1);
            if (m_DragInput != null) m_DragStartTime = Time.realtimeSinceStartup;
        }

        // Check if we have new input
        if (m_DragInput != null && m_DragInput.GetInputState() == InputState.DragEnd)
        {
            // List of valid throwable targets by the player
            Vector3 singleTargetPos;
            List<Vector3> validTargetPositions = new List<Vector3>();
            Vector3 startPos = m_DragInput.GetStartPosition();
            Camera playerCam = PlayerCamera.m_This.m_Camera;
            Vector3 dragDelta = m_DragInput.m_CurrentPosition - startPos;
            Vector3 dragDeltaNormalized = dragDelta.normalized;
            Vector3 playerPosOnScreen = playerCam.WorldToScreenPoint(Position());
            playerPosOnScreen.z = 0;
            for (int i = 0; i < m_Targets.Count; i++)
            {
                // Exclude the target if its destroyed
                if (m_Targets[i].IsDestroyed())
                    continue;

                singleTargetPos = playerCam.WorldToScreenPoint(m_Targets[i].transform.position);
                if (singleTargetPos.x > 0 && singleTargetPos.x < Screen.width && singleTargetPos.y > 0 && singleTargetPos.y < Screen.height && singleTargetPos.z >= 0)
                {
                    singleTargetPos.z = 0;
                    // Dot product check to see how close it is to the direction (if aproximated)
                    if (Vector3.Dot((singleTargetPos - playerPosOnScreen).normalized, dragDeltaNormalized) > 0.93f)
                    {
                        validTargetPositions.Add(m_Targets[i].transform.position);
                    }
                }
            }

            // Transform the fire vector to a useful direction/distance
            float time = Mathf.InverseLerp(0.3f, 0.05f, (Time.realtimeSinceStartup - m_DragStartTime) / (dragDelta.magnitude / Utilities.GetDPI()));

            // Force the throw range
            float normalizedThrowDistance = Mathf.Lerp(m_MinTargetDistance, m_MaxTargetDistance, time);

            // Determines targeting:
            //		if there is more than one target, choose the one that is closest to the direction

            float closestDist = 100;
            float distBetween = 0;
            int closestIndex = -1;
            Vector3 camPos = playerCam.transform.position;

            for (int i = 0; i < validTargetPositions.Count; i++)
            {
                distBetween = (validTargetPositions[i] - camPos).magnitude;
                float offsetFromTarget = Mathf.Abs(distBetween - normalizedThrowDistance);
                if (offsetFromTarget < closestDist)
                {
                    closestDist = offsetFromTarget;
                    closestIndex = i;
                }
            }

            if (closestIndex >= 0 && closestIndex < validTargetPositions.Count)
            {
                //Target that stone!
                m_CurrentRock.PrepareThrow(this, validTargetPositions[closestIndex], time);

                Vector3 lookAt = validTargetPositions[closestIndex] - Position();
                m_This.transform.rotation = Quaternion.LookRotation(lookAt, Vector3.up);
                m_State = RockThrowingState.Throwing;
                m_Animator.SetTrigger(ROCK_THROW);
                m_Animator.SetFloat(ROCK_FORCE, m_CurrentRock.GetPower());
            }
            else
            {
                // when dragging in an arbitrary direction, the closestDist will equal 100
                Vector3 playerPos = Position();
                Vector3 playerPosOnScreenOffset = playerPosOnScreen + dragDeltaNormalized;
                Ray forceRay = playerCam.ScreenPointToRay(playerPosOnScreenOffset);
                //Parameter t in the ray equation that gives r.y == playerPosition.y
                float paramY = forceRay.origin.y - playerPos.y;
                //Constant needed to adjust r by t (in the ray equation r(t) = o + td) so that r.y == playerPosition.y
                Vector3 adjustment = forceRay.direction / forceRay.direction.y;
                //Adjusts the ray into the right position.
                Vector3 adjustedRay = forceRay.origin - adjustment * paramY;
                float distanceFix = normalizedThrowDistance;
                Vector3 destination = playerPos + (adjustedRay - playerPos).normalized * distanceFix;
                m_This.transform.rotation = Quaternion.LookRotation((adjustedRay - playerPos).normalized, Vector3.up);
                destination.y += Random.Range(0.5f, 6f);
                m_CurrentRock.PrepareThrow(this, destination, time);
                m_State = RockThrowingState.Throwing;
                m_Animator.SetTrigger(ROCK_THROW);
                m_Animator.SetFloat(ROCK_FORCE, m_CurrentRock.GetPower());
            }

        }

        // Mouse input throwing prep
        if (Globals.m_ActiveControlMethod == ControlMethod.MouseKeyboard)
        {
            Vector3 curMousePos = Input.mousePosition;
            m_RockMouseDelta = curMousePos.x - m_RockMouseLastPos;

            // Throw rock at target
            if (Input.GetMouseButtonUp(0))
            {
                // Aim at the closest visible target
                if (m_RockAutoAim)
                {
                    Vector3 singleTargetPos;
                    List<Vector3> validTargetPositions = new List<Vector3>();
                    Vector3 playerWorldPos = Position();
                    Vector3 playerPosOnScreen = PlayerCamera.m_This.m_Camera.WorldToScreenPoint(Position());
                    Camera playerCam = PlayerCamera.m_This.m_Camera;
                    for (int i = 0; i < m_Targets.Count; i++)
                    {
                        // Exclude the target if its destroyed
                        if (m_Targets[i].IsDestroyed())
                            continue;
                        // Get world position of the target in the screen
                        singleTargetPos = playerCam.WorldToScreenPoint(m_Targets[i].transform.position);
                        singleTargetPos.z = 0;
                        // If the target is in the canvas
                        if (singleTargetPos.x > 0 && singleTargetPos.x < Screen.width && singleTargetPos.y > 0 && singleTargetPos.y < Screen.height && singleTargetPos.z >= 0)
                        {
                            // Dot product check to see if the target is in the fore front
                            if (Vector3.Dot((m_Targets[i].transform.position - playerCam.transform.position).normalized, playerCam.transform.forward) > 0.01f)
                            {
                                validTargetPositions.Add(m_Targets[i].transform.position);
                            }
                        }
                    }

                    // Transform the fire vector to a useful direction/distance
                    float normalizedThrowDistance = 1;
                    // Forces minimum throw range to max

                    float closestDist = m_MaxTargetDistance;

                    //Determines wheter there is more then one target.
                    int closestIndex = -1;
                    for (int i = 0; i < validTargetPositions.Count; i++)
                    {
                        normalizedThrowDistance = (validTargetPositions[i] - playerCam.transform.position).magnitude;

                        // Keeps the target closest to the camera
                        if (normalizedThrowDistance < closestDist)
                        {
                            closestDist = normalizedThrowDistance;
                            closestIndex = i;
                        }
                    }

                    if (closestIndex >= 0 && closestIndex < validTargetPositions.Count)
                    {
                        float targetDistance = (validTargetPositions[closestIndex] - playerCam.transform.position).magnitude;

                        m_CurrentRock.PrepareThrow(this, validTargetPositions[closestIndex] + m_CurrentRock.m_Offset, 0.5f);

                        Vector3 lookAt = validTargetPositions[closestIndex] - Position();
                        m_This.transform.rotation = Quaternion.LookRotation(lookAt, Vector3.up);
                        m_State = RockThrowingState.Throwing;
                        m_Animator.SetTrigger(ROCK_THROW);
                        m_Animator.SetFloat(ROCK_FORCE, m_CurrentRock.GetPower());
                    }
                    else
                    {
                        Vector3 screenMiddlePointScreenPoint = new Vector3(Screen.width / 2, Screen.height / 2, 0);
                        Ray screenMiddlePointRay = PlayerCamera.m_This.m_Camera.ScreenPointToRay(screenMiddlePointScreenPoint);
                        Vector3 randomPointInRay = screenMiddlePointRay.GetPoint(Random.Range(5f, 10f));
                        Vector3 destination = playerWorldPos + (randomPointInRay - playerWorldPos);
                        destination.y += Random.Range(0.5f, 0.8f);
                        m_CurrentRock.PrepareThrow(this, destination, 5f);
                        m_State = RockThrowingState.Throwing;
                        m_Animator.SetTrigger(ROCK_THROW);
                        m_Animator.SetFloat(ROCK_FORCE, m_CurrentRock.GetPower());
                    }
                }
                // Throw manually
                else
                {
                    // Take where the player's current rotation's position
                    Vector3 playerPos = Position();
                    Vector3 playerPosOnScreen = PlayerCamera.m_This.m_Camera.WorldToScreenPoint(Position());
                    Ray forceRay = PlayerCamera.m_This.m_Camera.ScreenPointToRay(curMousePos);
                    //Parameter t in the ray equation that gives r.y == playerPosition.y
                    float paramY = forceRay.origin.y - playerPos.y;
                    //Constant needed to adjust r by t (in the ray equation r(t) = o + td) so that r.y == playerPosition.y
                    Vector3 adjustment = forceRay.direction / forceRay.direction.y;
                    //Adjusts the ray into the right position.
                    Vector3 adjustedRay = forceRay.origin - adjustment * paramY;

                    // Transform the fire vector to a useful direction/distance
                    float normalizedThrowDistance = 10;
                    // Forces minimum throw range to max
                    float distDir = 1;
                    RaycastHit hRay;
                    if (Physics.Raycast(forceRay, out hRay))
                    {
                        float check = Vector3.Distance(hRay.point, playerPos);
                        normalizedThrowDistance = Mathf.Clamp(check, m_MinTargetDistance, m_MaxTargetDistance);
                        distDir = Mathf.InverseLerp(m_MinTargetDistance, m_MaxTargetDistance, normalizedThrowDistance);
                        adjustedRay = hRay.point;
                    }
                    float distanceFix = normalizedThrowDistance;
                    Vector3 destination = playerPos + (adjustedRay - playerPos).normalized * distanceFix;

                    // Very slight offset
                    destination.y -= Random.Range(0.1f, 0.5f);
                    m_CurrentRock.PrepareThrow(this, destination, distDir);
                    m_State = RockThrowingState.Throwing;
                    m_Animator.SetTrigger(ROCK_THROW);
                    m_Animator.SetFloat(ROCK_FORCE, m_CurrentRock.GetPower());
                }
            }
            // Rotate towards the left of the rock
            else if (m_RockMouseDelta < 0)
            {
                Vector3 euler = m_This.transform.eulerAngles;
                euler.y += m_RockMouseDelta;
                m_This.transform.eulerAngles = euler;
            }
            // Rotate towards the right of the rock
            else if (m_RockMouseDelta > 0)
            {
                Vector3 euler = m_This.transform.eulerAngles;
                euler.y += m_RockMouseDelta;
                m_This.transform.eulerAngles = euler;
            }

            m_RockMouseLastPos = curMousePos.x;
        }
    }

    // Set the action state to be in rock throwing mode
    private void ChangeStateRockThrowing()
    {
        if (m_RockThrowingEnabled)
        {
            m_RockThrowingHeld = true;
            m_Animator.SetFloat(NPC.MOVE_SPEED, 0.0f);
            PlayPickupAnim();
            Colosseum.PlayAct(m_OnRockThrowingStartAct);
        }
    }

    public void PlayPickupAnim()
    {
        m_State = RockThrowingState.PickingUp;
        m_Animator.SetTrigger(NPC.ROCK_PICKUP);
        m_Animator.SetBool(ROCK_START, true);
        m_Animator.applyRootMotion = false;
    }

    // Picks up a rock, called by the animation to occur at a certain
    // point in time
    private void PickupRock()
    {

        m_CurrentRock = Object.Instantiate(m_RockPrefab, m_HandTransform.position, Quaternion.identity) as Rock;
        m_CurrentRock.PickedUp(m_HandTransform, true);

    }

    // Sets the state back to idle for rock throwing state
    // called by the animation at the end of the pickup animation
    private void PickupFinished()
    {
        m_State = RockThrowingState.Idle;
        m_RockMouseLastPos = Input.mousePosition.x;
    }

    // Throws the rock
    private void ReleaseRock()
    {
        m_CurrentRock.Throw(true);
        m_State = RockThrowingState.PickingUp;
        m_CurrentRock = null;
    }

    public void ForceIdle()
    {
        if (m_State == RockThrowingState.Throwing)
        {
            return;
        }

        m_State = RockThrowingState.Idle;
        m_Animator.SetTrigger(FORCE_IDLE);

        if (m_CurrentRock != null)
        {
            Destroy(m_CurrentRock.gameObject);
        }
        PlayerState = NPCState.Free;
        HUD.ActivateRockThrowingHUD(false);
        m_Animator.SetBool(ROCK_START, false);
        m_Animator.applyRootMotion = true;
    }

    public void ExitRockThrowing()
    {
        if (m_State != RockThrowingState.PickingUp)
        {
            // only destroy the rock if we're not in the middle of throwing it
            if (m_CurrentRock != null && m_State != RockThrowingState.Throwing)
            {
                Destroy(m_CurrentRock.gameObject);
            }

            Colosseum.PlayAct(m_OnRockThrowingCancelledAct);
            PlayerState = NPCState.Free;
            HUD.ActivateRockThrowingHUD(false);
            m_Animator.SetBool(ROCK_START, false);
            m_Animator.applyRootMotion = true;
        }
    }

}
