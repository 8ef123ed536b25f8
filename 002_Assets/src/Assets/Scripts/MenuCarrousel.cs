/*
 * Drives a five-slot rotating menu carousel. The mouse spins the object around its vertical axis,
 * then it coasts to a stop and snaps onto the nearest of five 72° slots, and the slot it will
 * settle on becomes SelectedCiv. OnGUI only sorts what the mouse is over into _hoveredElement.
 * Update reads that value to tell arrow clicks from drags, applies _angularSpeed, predicts the
 * resting angle and steers the speed so the coast ends on a slot centre. A short click on an arrow
 * zone instead starts coTurnCarrousel, which turns exactly one slot while _coRotationEngaged
 * blocks further clicks and grabbing.
 */
using System;
using System.Collections;
using UnityEngine;
using PRIREREN;
using PRIREREN.Enums;

public class MenuCarrousel : MonoBehaviour {
    public GUISkin CarrouselInterface = null;

    /// <summary>
    /// Per-second decay rate of the coasting speed, and also the divisor in the resting-angle
    /// prediction, so it must not be zero.
    /// </summary>
    public float SlowingFactor = 2.0f;
    public float CharacterClickedRotationDuration = 0.15f;
    /// <summary>
    /// Degrees per second of spin per pixel of horizontal mouse movement in one frame while
    /// grabbing.
    /// </summary>
    public float GrabbingSpeedMultiplicator = 4.0f;

    private float _angularSpeed = 0.0f;
    private Vector2 _lastMousePosition = new Vector2();
    private Vector2 _lastClickPosition = new Vector2();
    private Vector2 _lastUnclickPosition = new Vector2();
    private bool _clicked = false;
    private bool _isGrabbing = false;
    /// <summary>
    /// Set by OnGUI: 0 outside the carousel, 1 over its body, 2 over the left arrow zone, 3 over
    /// the right arrow zone.
    /// </summary>
    private int _hoveredElement = 1;
    /// <summary>
    /// True while coTurnCarrousel runs; Update then ignores arrow clicks and does not start
    /// grabbing.
    /// </summary>
    private bool _coRotationEngaged = false;

    private PRIREREN.Enums.CivilizationType _selectedCiv = PRIREREN.Enums.CivilizationType.Rome;
    public PRIREREN.Enums.CivilizationType SelectedCiv { get { return _selectedCiv; } }

    /// <summary>
    /// Centre yaw of each slot, indexed by the integer value of CivilizationType; the slots are 72°
    /// (360/5) apart.
    /// </summary>
    private static int[] _middleAngle = { 0, 72 * 2, 72, 72 * 3, 72 * 4 };

    /// <summary>
    /// Slot under the current angle, not the predicted one, as of last frame; each Update compares
    /// against it to trigger the selector sound.
    /// </summary>
    private PRIREREN.Enums.CivilizationType _lastHoveredCiv = PRIREREN.Enums.CivilizationType.Rome;
    private AssetHolder _assetHolder = null;

    private bool _isInMultiplayer = false;

    void Start() {
        _selectedCiv = CivilizationType.Rome;

        // Update plays its sound through this holder every frame, so a missing holder is reported
        // once at startup.
        _assetHolder = GameObject.FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
        if (_assetHolder == null) {
            throw new System.Exception("[MenuCarrousel] no assetHolder found");
        }
        _lastHoveredCiv = CivilizationType.Rome;
    }

    /// <summary>
    /// Stopping the spin and snapping to the selected slot's centre makes the carousel reappear at
    /// rest on the chosen civilization.
    /// </summary>
    void OnDisable() {
        _angularSpeed = 0.0f;
        gameObject.transform.rotation = Quaternion.AngleAxis(_middleAngle[(int)_selectedCiv], Vector3.up);
    }

    void OnGUI() {
        int interfaceHeight = Screen.height;
        // The interface is a 4:3 area as tall as the screen, centred horizontally.
        int interfaceWidth = interfaceHeight * 4 / 3;
        
        GUI.BeginGroup(new Rect((Screen.width - interfaceWidth)/2, 0, interfaceWidth, interfaceHeight));
        
        // first we position the group
        int buttonsWidth = interfaceWidth * 161 / 256;
        int buttonsHeight = interfaceHeight * 72 / 128;
        // The multiplayer flag moves the button group's left edge from 14/128 to 4/128 of the
        // interface width.
        GUI.BeginGroup(new Rect(interfaceWidth * (_isInMultiplayer ? 4 : 14) / 128, interfaceHeight * 23 / 128, buttonsWidth, buttonsHeight));

        // default case
        _hoveredElement = 0;
        // The arrow zones are vertically centred strips on each side, 5/16 of the group width and
        // 10/16 of its height.
        int arrowHeight = buttonsHeight * 10 / 16;
        int arrowWidth = buttonsWidth * 5 / 16;

        Rect leftControlZone = new Rect(0, (buttonsHeight - arrowHeight) / 2, arrowWidth, arrowHeight);
        Rect rightControlZone = new Rect(buttonsWidth - arrowWidth, (buttonsHeight - arrowHeight) / 2, arrowWidth, arrowHeight);
        // mouse hovers the carrousel
        if (new Rect(0, 0, buttonsWidth, buttonsHeight).Contains(Event.current.mousePosition) &&
            !leftControlZone.Contains(Event.current.mousePosition) && !rightControlZone.Contains(Event.current.mousePosition)) {
            _hoveredElement = 1;
        }

        // control buttons
        if (leftControlZone.Contains(Event.current.mousePosition)) {
            _hoveredElement = 2;
        }

        if (rightControlZone.Contains(Event.current.mousePosition)) {
            _hoveredElement = 3;
        }

        GUI.EndGroup();
        GUI.EndGroup(); // interface end
    }

	void Update () {
        float deltaTime = Time.deltaTime;
        // Rotation uses last frame's speed before any input is read, so a speed change made below
        // takes effect next frame.
        gameObject.transform.Rotate(new Vector3(0, 1, 0), _angularSpeed * deltaTime);

        // reads the mouse position to see if it's grabbin' time
        Vector2 currentMousePosition = Input.mousePosition;

        if (Input.GetMouseButtonDown(0)) {
            _lastClickPosition = Input.mousePosition;
            _clicked = true;
        }

        if (Input.GetMouseButtonUp(0)) {
            _lastUnclickPosition = Input.mousePosition;
            Vector2 delta = _lastClickPosition - _lastUnclickPosition;
            // A release within 10 pixels of the press counts as a click. On the left arrow it
            // turns one slot toward lower yaw, and on the right arrow toward higher yaw.
            if (delta.magnitude < 10 && !_coRotationEngaged) {
                if (_hoveredElement == 2) {
                    StartCoroutine(coTurnCarrousel(CharacterClickedRotationDuration, true));
                } else if (_hoveredElement == 3) {
                    StartCoroutine(coTurnCarrousel(CharacterClickedRotationDuration, false));
                }
            }

            // button was released, so we clear the flags
            _isGrabbing = false;
            _clicked = false;
        }

        // grabbing state machine
        if ((_hoveredElement == 2 || _hoveredElement == 3) && _clicked) {
            // Pressing on an arrow stops the spin, and it becomes a grab only after the mouse
            // moves more than 10 pixels from the press point, so short clicks stay clicks.
            _angularSpeed = 0.0f;
            Vector2 delta = _lastClickPosition - currentMousePosition;
            if (delta.magnitude > 10) {
                if (!_coRotationEngaged) {
                    _isGrabbing = true;
                }
            }
        }

        // Pressing on the carousel body starts grabbing at once, unless a one-slot turn is
        // running.
        if (_hoveredElement == 1 && _clicked) {
            _angularSpeed = 0.0f;
            if (!_coRotationEngaged) {
            _isGrabbing = true;
            }
        }

        // speed handling
        if (_isGrabbing) {
            // Speed follows the last frame's horizontal mouse movement: dragging 5 pixels left
            // with a multiplier of 4 gives 20°/s.
            _angularSpeed = (_lastMousePosition.x - currentMousePosition.x) * GrabbingSpeedMultiplicator; ;
        } else {
            // Exponential decay: at 100°/s with factor 2 and a 0.02 s frame, the speed drops by
            // 4°/s.
            _angularSpeed -= _angularSpeed * SlowingFactor * deltaTime;
        }

        _lastMousePosition = currentMousePosition;

        // SELECTED CIVILIZATION
        int predictedAngle = 0;
        float computedAngle = 0.0f;
        int currentUnwrappedAngle = 0;

        Vector3 unwrappedEulerAngles = gameObject.transform.eulerAngles;
        currentUnwrappedAngle = System.Convert.ToInt32(unwrappedEulerAngles.y);

        // uses predicted angle when not grabbing
        if (_isGrabbing) {
            computedAngle = gameObject.transform.eulerAngles.y;
        } else {
            // A speed v decaying at rate k covers v/k degrees before it stops, so this is where
            // the carousel will come to rest. For example, yaw 60 and speed 40 with factor 2
            // predict 80.
            computedAngle = gameObject.transform.eulerAngles.y + _angularSpeed / SlowingFactor;
        }
        
        predictedAngle = System.Convert.ToInt32(computedAngle);

        // modulo for negative numbers
        if (predictedAngle < 0) {
            // Maps negative angles into 0..359: -30 gives 330, and -360 gives (360-0)%360 = 0.
            predictedAngle = (360 - (Math.Abs(predictedAngle) % 360)) % 360;
        } else {
            predictedAngle = predictedAngle % 360;
        }

        // modulo for unwrapped angles
        if (currentUnwrappedAngle < 0) {
            currentUnwrappedAngle = (360 - (Math.Abs(currentUnwrappedAngle) % 360)) % 360;
        } else {
            currentUnwrappedAngle = currentUnwrappedAngle % 360;
        }

        // interval corresponding to the current civilization
        int desiredAngle = 0;
        // Each slot owns a 72° band centred on its middle angle, with band edges at 36° plus
        // multiples of 72. The matching band sets _selectedCiv and the snap target.
        if (predictedAngle >= 72/2 && predictedAngle < 72/2 + 72) {
            _selectedCiv = CivilizationType.Egypte;
            desiredAngle = _middleAngle[(int)_selectedCiv];
        }

        if (predictedAngle >= 72/2 + 72 && predictedAngle < 72/2 + 72*2) {
            _selectedCiv = CivilizationType.Carthage;
            desiredAngle = _middleAngle[(int)_selectedCiv];
        }

        if (predictedAngle >= 72/2 + 72*2 && predictedAngle < 72/2 + 72*3) {
            _selectedCiv = CivilizationType.Grece;
            desiredAngle = _middleAngle[(int)_selectedCiv];
        }

        if (predictedAngle >= 72/2 + 72*3 && predictedAngle < 360 - 72/2) {
            _selectedCiv = CivilizationType.Perse;
            desiredAngle = _middleAngle[(int)_selectedCiv];
        }

        // Rome's band wraps around 0. A predicted angle in 324..359 targets 360 rather than 0, so
        // the snap does not run back across the whole circle.
        if (predictedAngle >= 360 - 72/2 && predictedAngle < 360 || predictedAngle >= 0 && predictedAngle < 72/2) {
            _selectedCiv = CivilizationType.Rome;
            desiredAngle = (predictedAngle >= 360 - 72/2 && predictedAngle < 360) ? 360 : 0;
        }

        // enable snapping if not grabbing
        if (!_isGrabbing && Mathf.Abs(_angularSpeed) > 2) {
            // Rescales the speed so its decay distance (speed / factor) ends on the slot centre.
            // Yaw 60, speed 40 and factor 2 predict 80, which falls in the band with centre 72.
            // computedAngle then becomes 72 and the speed |72-60|*1*2 = 24, which coasts 12° to
            // land on 72.
            computedAngle = computedAngle + (desiredAngle - predictedAngle);
            _angularSpeed = Mathf.Abs(computedAngle - gameObject.transform.eulerAngles.y) * (_angularSpeed/Mathf.Abs(_angularSpeed)) * SlowingFactor;
        }

        // Uses the same bands on the current angle, so the sound fires when a slot boundary is
        // actually crossed, not when the prediction changes.
        CivilizationType newCiv = CivilizationType.Rome;
        if (currentUnwrappedAngle >= 72/2 && currentUnwrappedAngle < 72/2 + 72) {
            newCiv = CivilizationType.Egypte;
        }

        if (currentUnwrappedAngle >= 72/2 + 72 && currentUnwrappedAngle < 72/2 + 72*2) {
            newCiv = CivilizationType.Carthage;
        }

        if (currentUnwrappedAngle >= 72/2 + 72*2 && currentUnwrappedAngle < 72/2 + 72*3) {
            newCiv = CivilizationType.Grece;
        }

        if (currentUnwrappedAngle >= 72/2 + 72*3 && currentUnwrappedAngle < 360 - 72/2) {
            newCiv = CivilizationType.Perse;
        }

        if (currentUnwrappedAngle >= 360 - 72/2 && currentUnwrappedAngle < 360 || currentUnwrappedAngle >= 0 && currentUnwrappedAngle < 72/2) {
            newCiv = CivilizationType.Rome;
        }

        if (_lastHoveredCiv != newCiv) {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundCharacterCarrouselSelector, SaveManager.Instance.SoundVolume);
        }

        _lastHoveredCiv = newCiv;

        // label orientation
        foreach (Transform child in gameObject.transform) {
            // Points every child along world -Z whatever the carousel's yaw, so the labels keep
            // facing the same way while it spins.
            child.LookAt(child.position + new Vector3(0, 0, -1));
        }
    }

    IEnumerator coTurnCarrousel(float duration, bool clockwise) {
        _coRotationEngaged = true;

        _angularSpeed = 0.0f;

        int currentAngle = System.Convert.ToInt32(gameObject.transform.eulerAngles.y) % 360;

        int desiredAngle;
        if (!clockwise) {
            // Gives the next multiple of 72 above the angle. 100 gives (1+1)*72 = 144. 300 gives
            // 5*72 % 360 = 0, which is kept as 360 so the increasing-angle test below can reach
            // it.
            desiredAngle = ((currentAngle / (360 / 5)) + 1) * (360 / 5) % 360;

            if (desiredAngle == 0) {
                desiredAngle = 360;
            }
        } else {
            // Gives the multiple of 72 just below the angle. 100 gives (171/72-1)*72 = 72, 72
            // gives 0, and 0 gives -72, which is wrapped to 288.
            desiredAngle = ((currentAngle + 360 / 5 - 1) / (360 / 5) - 1) * (360 / 5) % 360;

            if (desiredAngle < 0) {
                desiredAngle = 360 + desiredAngle;
            }
        }

        bool hasPerformedRotation = false;

        int rotationDirectionMultiplier = clockwise ? -1 : 1;

        do {
            int previousAngleValue = System.Convert.ToInt32(gameObject.transform.eulerAngles.y);
            // Turns at 72/duration degrees per second, so one slot takes about duration seconds.
            gameObject.transform.Rotate(new Vector3(0, 1, 0), (360 / 5) * Time.deltaTime * rotationDirectionMultiplier / duration);

            // Euler y wraps at 0/360, so when the target is 360 or 0, a jump relative to the
            // previous value shows that the boundary was crossed.
            if (!clockwise) {
                if (desiredAngle == 360) {
                    if (previousAngleValue > System.Convert.ToInt32(gameObject.transform.eulerAngles.y) % 360) {
                        hasPerformedRotation = true;
                    }
                }
            } else {
                if (desiredAngle == 0) {
                    if (previousAngleValue < System.Convert.ToInt32(gameObject.transform.eulerAngles.y) % 360) {
                        hasPerformedRotation = true;
                    }
                }
            }

            if (rotationDirectionMultiplier * gameObject.transform.eulerAngles.y >= rotationDirectionMultiplier * desiredAngle || hasPerformedRotation) {
                // Reduces to rotating by the target minus the current yaw, landing exactly on the
                // target after an overshoot or wrap.
                gameObject.transform.Rotate(new Vector3(0, 1, 0), -rotationDirectionMultiplier * ((gameObject.transform.eulerAngles.y - desiredAngle) * rotationDirectionMultiplier));
            }

            yield return new WaitForEndOfFrame();
        } while (System.Convert.ToInt32(rotationDirectionMultiplier * gameObject.transform.eulerAngles.y) < System.Convert.ToInt32(rotationDirectionMultiplier * desiredAngle) && !hasPerformedRotation);

        _coRotationEngaged = false;

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Call this before the menu is drawn so that OnGUI uses the narrower left offset.
    /// </summary>
    public void SetMultiplayerFlagForPosition() {
        _isInMultiplayer = true;
    }
}
