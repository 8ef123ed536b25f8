/*
 * Drives the board camera. Callers and input set a requested look-at point and distance; Update
 * eases the shown values toward them each frame, derives tilt from distance and places the camera.
 * Each new request passes through enforceLimits, which shifts the target so the view corners stay
 * over FrustumLimit. The pose is restored from GameSingleton in Awake and saved in OnDisable.
 */
using System;
using UnityEngine;

public class BoardCameraController : MonoBehaviour {

	/// <summary>
	/// MinDistance must be below MaxDistance, because tilt divides by their difference.
	/// </summary>
	public float MinDistance = 2f;
	public float MaxDistance = 7f;
	public float ZoomSpeed = 5f;
	public float PanSpeed = 5f;
	/// <summary>
	/// Tilt is the angle above the horizontal: MinTilt applies at MinDistance and MaxTilt at
	/// MaxDistance.
	/// </summary>
	public float MaxTilt = 70f;
	public float MinTilt = 30f;
	public Collider FrustumLimit;

	/// <summary>
	/// The requested values are targets; _lookAt and _distance are the shown values that trail
	/// them.
	/// </summary>
	private Vector3 _requestedLookAt = Vector3.zero;
	private Vector3 _lookAt = Vector3.zero;
	private float _distance;
	private float _requestedDistance;
	private BoardGameManager _boardGameManager;

	public Vector3 RealLookAt
	{
	    get { return _lookAt; }
	}

    public float RealDistance
    {
        get { return _distance; }
    }

	// Use this for initialization
	void Awake () {
		// The distance starts midway between the limits (4.5 with the defaults) before
		// RestoreCamera runs, so a restore can replace it. Copying the targets afterwards means
		// the first frame shows them without easing.
		_requestedDistance = (MinDistance + MaxDistance) / 2;
		GameSingleton.Instance.RestoreCamera();
		_distance = _requestedDistance;
		_lookAt = _requestedLookAt;

		_boardGameManager = FindObjectOfType(typeof(BoardGameManager)) as BoardGameManager;

		if (_boardGameManager == null) {
			throw new Exception("[BoardCameraController] couldn't retrieve boardGameManager");
		}

		_boardGameManager = FindObjectOfType(typeof(BoardGameManager)) as BoardGameManager;
		if (_boardGameManager == null) {
			throw new Exception("[BoardCameraController] couldn't retrieve boardGameManager");
		}
	}

	/// <summary>
	/// Returns zero when the corner ray hits FrustumLimit or misses the y=0 ground plane. Otherwise
	/// it returns the ground hit's offset to the border corner.
	/// </summary>
	private Vector3 getLookAtCorrectionForFrustum(Ray ray, Vector3 borderPoint) {
		Vector3 lookAtCorrection = Vector3.zero;

		RaycastHit hit = new RaycastHit();
		if(!FrustumLimit.Raycast (ray, out hit, Mathf.Infinity))
        {
			Plane plane = new Plane(Vector3.up, 0f);
			float rayDistance;
			if (plane.Raycast(ray, out rayDistance))
            {
				Vector3 raycastRelativeToCenterVector = borderPoint - ray.GetPoint(rayDistance);
				// With border x −10 and a hit at −12, the offset is +2 with the opposite sign, so
				// it is kept; a hit at −8 gives −2 and is ignored.
				if(raycastRelativeToCenterVector.x * borderPoint.x < 0){
					lookAtCorrection += new Vector3(raycastRelativeToCenterVector.x, 0f, 0f);
				}
				if(raycastRelativeToCenterVector.z * borderPoint.z < 0){
					lookAtCorrection += new Vector3(0f, 0f, 0.5f * raycastRelativeToCenterVector.z);
				}
			}
		}

		return lookAtCorrection;
	}

	// Update is called once per frame
	void Update () {
		float cameraSpeed = Time.deltaTime * PanSpeed;
		float distanceSpeed = Time.deltaTime * ZoomSpeed;

		// The frame fraction is deltaTime×speed: at 0.02 s with speed 5, 10% of the gap closes per
		// frame, and values above 1 snap.
		_lookAt = Vector3.Lerp(_lookAt, _requestedLookAt, cameraSpeed);
		_distance = Mathf.Lerp(_distance, _requestedDistance, distanceSpeed);

		// Tilt
		float interpolationFactor = (_distance - MinDistance) / (MaxDistance - MinDistance);
		// At distance 4.5 the factor is 0.5, giving a tilt of 50° with the defaults.
		float tilt = MaxTilt + (MinTilt - MaxTilt) * (1 - interpolationFactor);
		Vector3 camDirection = Vector3.RotateTowards(Vector3.back, Vector3.up, (float)(Math.PI / 180f) * tilt, 0.0f);

		transform.position = _lookAt + camDirection * _distance;
		transform.LookAt(_lookAt);
		
		float scroll = 0f;

		if (_boardGameManager.PlayAuthorizations == BoardGameManager.Authorization.ACTION_ALLOWED 
		    || ((_boardGameManager.UnlockCameraDuringAITurn 
                    && _boardGameManager.GetComponents<PRIRERENWindow>().Length == 0)
                || _boardGameManager.FreeCamera)
        ){
			if (Input.GetKey(KeyCode.LeftArrow) || Input.mousePosition.x <= 1)
			    LookAt(_requestedLookAt + cameraSpeed * Vector3.left);
		
			if (Input.GetKey(KeyCode.RightArrow) || Input.mousePosition.x >= Screen.width -2)
				LookAt(_requestedLookAt + cameraSpeed * Vector3.right);

			if (Input.GetKey(KeyCode.UpArrow) || Input.mousePosition.y >= Screen.height -2)
			    LookAt(_requestedLookAt + cameraSpeed * Vector3.forward);
		
			if (Input.GetKey(KeyCode.DownArrow) || Input.mousePosition.y <= 1)
				LookAt(_requestedLookAt + cameraSpeed * Vector3.back);

			// ZOOM
			scroll = Input.GetAxis("Mouse ScrollWheel");
			
			// Each scroll unit moves the target distance by 5, so +0.1 brings it 0.5 closer,
			// before clamping.
			if (scroll != 0f)
				requestDistance(_requestedDistance - 5f * scroll);
		}
	}

	/// <summary>
	/// The limits are re-enforced because a new distance changes the tilt and the ground the
	/// corners cover.
	/// </summary>
	private void requestDistance(float distance) {
		_requestedDistance = Mathf.Clamp(distance, MinDistance, MaxDistance);
		enforceLimits();
	}

	public void RequestDistancePercent(float percent) {
		requestDistance(MinDistance + percent * (MaxDistance - MinDistance));
	}

	/// <summary>
	/// Ignored under FreeCamera. Only the look-at point snaps; the distance still eases.
	/// </summary>
	public void FastLookAt(Vector3 lookAt)
	{
		if (_boardGameManager.FreeCamera == true)
		{
			return;
		}

		LookAt(lookAt);
		_lookAt = _requestedLookAt;
	}

	/// <summary>
	/// Restore skips clamping and enforceLimits.
	/// </summary>
	public void Restore(Vector3 lookAt, float distance)
	{
		_requestedLookAt = lookAt;
		_requestedDistance = distance;
	}

	public void LookAt(Vector3 lookAt)
	{
		_requestedLookAt = lookAt;
		enforceLimits();
	}

	/// <summary>
	/// The camera is moved temporarily to the requested pose, because ScreenPointToRay uses the
	/// current transform. It is restored at the end so the visible motion stays eased.
	/// </summary>
	private void enforceLimits() {
		Vector3 backupPosition = transform.position;
		Quaternion backupRotation = transform.rotation;

		float interpolationFactor = (_requestedDistance - MinDistance) / (MaxDistance - MinDistance);
		Vector3 requestedCamDirection = Vector3.RotateTowards(Vector3.back, Vector3.up, (float)(Math.PI / 180f) * (MaxTilt + (MinTilt - MaxTilt) * (1 - interpolationFactor)), 0.0f);
		transform.position = _requestedLookAt + requestedCamDirection * _requestedDistance;
		transform.LookAt(_requestedLookAt);
		
		Vector3 lookAtCorrection = Vector3.zero;

		if (FrustumLimit != null) {
			lookAtCorrection += getLookAtCorrectionForFrustum(this.camera.ScreenPointToRay(new Vector3(0f, 0f)), FrustumLimit.bounds.min);
			lookAtCorrection += getLookAtCorrectionForFrustum(this.camera.ScreenPointToRay(new Vector3(this.camera.pixelWidth, this.camera.pixelHeight)), FrustumLimit.bounds.max);
			lookAtCorrection += getLookAtCorrectionForFrustum(this.camera.ScreenPointToRay(new Vector3(0, this.camera.pixelHeight)), new Vector3(FrustumLimit.bounds.min.x, 0, FrustumLimit.bounds.max.z));
			lookAtCorrection += getLookAtCorrectionForFrustum(this.camera.ScreenPointToRay(new Vector3(this.camera.pixelWidth, 0)), new Vector3(FrustumLimit.bounds.max.x, 0, FrustumLimit.bounds.min.z));
		}

		_requestedLookAt += lookAtCorrection;

		transform.position = backupPosition;
		transform.rotation = backupRotation;
	}

	void OnDisable() {
		GameSingleton.Instance.SaveCamera();
	}
}
