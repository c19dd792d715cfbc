/*
 * Follows the player vertically with a smoothed camera that switches between two modes. MoveCamera
 * passes the player's y to the current Check delegate. While rising, each new high moves the
 * target to that y plus MovingUpOffset. The first reading that isn't higher switches to falling
 * mode, which tracks new lows with MovingDownOffset and its own smooth time, until a reading that
 * isn't lower switches back. Update then eases only the camera's y toward the target with
 * SmoothDamp.
 */
using UnityEngine;

public class CameraFollow : SingletonManager<CameraFollow> {
    
    [Header("Common")]
    public float MovingAccuracy = 0.05f;
    public Vector3 PlayerStartingPosition = Vector3.zero;
    private Vector3 _currentPosition = Vector3.zero;

    [Header("Moving up")]
    public float MovingUpSmoothTime;
    public float MovingUpOffset;

    [Header("Moving down slow")]
    public float MovingDownSmoothTime;
    public float MovingDownOffset;

    private Transform _transform;
    private float _lastPlayerY;
    /// <summary>
    /// Holds MovingUpCheck or MovingDownCheck. It stays null until Initialize runs Reset, so
    /// MoveCamera must not be called before that.
    /// </summary>
    private CheckDelegate Check = null;
    private float _velocity = 0;
    private float _smoothTime = 0;
    private float _destinationY = 0;

    public override bool Initialize()
    {
        _transform = GetComponent<Transform>();
        Reset();
        return true;
    }

    public override void Reset()
    {
        // Rising mode starts from the player's starting height, so the first target is that y plus
        // MovingUpOffset.
        _lastPlayerY = PlayerStartingPosition.y;
        ResetPosition();
        StartMovingUp();
    }

    void ResetPosition()
    {
        Vector3 cameraPosition = PlayerStartingPosition;
        cameraPosition.y += MovingUpOffset;
        cameraPosition.z = -10;
        _transform.position = cameraPosition;
    }

    public void MoveCamera(float currentPlayerY)
    {
        Check(currentPlayerY);
    }

    void StartMovingUp()
    {
        _destinationY = _lastPlayerY + MovingUpOffset;
        _smoothTime = MovingUpSmoothTime;
        // Syncs with the transform, which ResetPosition may have just moved, so Move starts easing
        // from the real position.
        _currentPosition = _transform.position;
        Check = MovingUpCheck;
    }

    void MovingUpCheck(float currentPlayerY)
    {
        // An equal y also counts as not rising, so a player standing still flips the mode on every
        // call.
        if (currentPlayerY > _lastPlayerY)
        {
            _lastPlayerY = currentPlayerY;
            _destinationY = _lastPlayerY + MovingUpOffset;
        }
        else
        {
            StartMovingDown();
        }
    }

    void StartMovingDown()
    {
        _destinationY = _lastPlayerY + MovingDownOffset;
        _smoothTime = MovingDownSmoothTime;
        _currentPosition = _transform.position;
        Check = MovingDownCheck;
    }

    void MovingDownCheck(float currentPlayerY)
    {
        if (currentPlayerY < _lastPlayerY)
        {
            _lastPlayerY = currentPlayerY;
            _destinationY = _lastPlayerY + MovingDownOffset;
        }
        else
        {
            StartMovingUp();
        }
    }

    void Update()
    {
        Move();
    }

    private void Move()
    {
        // _velocity carries over between frames and across mode switches. For example, with the
        // camera at 10 and the target at 12, the camera speeds up and then slows as it nears 12
        // over about _smoothTime.
        _currentPosition.y = Mathf.SmoothDamp(_currentPosition.y, _destinationY, ref _velocity, _smoothTime);
        transform.position = _currentPosition;
    }

    public float GetCameraY()
    {
        return transform.position.y;
    }

    public float GetCameraOrthoSize()
    {
        // BulletsSpawner reads this once, so later changes to the orthographic size don't reach
        // the bullets.
        return Camera.main.orthographicSize;
    }

    delegate void CheckDelegate(float y);
}
