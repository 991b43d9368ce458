using UnityEngine;

/// <summary>
/// Steers a rigidbody along a ballistic arc toward a target every physics step, easing its velocity
/// in.
/// </summary>
public class Launcher : MonoBehaviour
{
    private Transform _bullseye;

    /// <summary>
    /// ojbect\/RigidBody that we're making fly.
    /// </summary>
    public Rigidbody _rigidBody;

    /// <summary>
    /// Angle to make objects fly at.
    /// </summary>
    float _angle;

    /// <summary>
    /// Ready to process in the FixedUpdate.
    /// </summary>
    private bool _targetReady;

    public bool isActive;

    float speed;

    public float minusYDif;

    float targeLerpSpeed;
    public float lerpToLerp;
    public float lerpToSpeed;

    public float otherSpeed;

    internal void MStart()
    {
        _rigidBody = gameObject.GetComponent<Rigidbody>();
        
        // The inspector value becomes the ramp ceiling, and the ramp restarts from 0.
        targeLerpSpeed = lerpToSpeed;
        lerpToSpeed = 0;
    }

    internal void Reset()
    {
        isActive = false;
        _rigidBody.isKinematic = true;
        _targetReady = false;
    }


    void FixedUpdate()
    {
        // Process the Launch as close the the physics update as possible.
        if (_targetReady)
            Launch();
    }

    /// <summary>
    /// Set the new target gameobject.
    /// </summary>
    /// <param name="targ">Target transform.</param>
    internal void SetTarget(Transform targ)
    {
        _bullseye = targ;
        _targetReady = true;
        isActive = true;
    }

    /// <summary>
    /// Launch the gameobject for the calculated velocity towards a preset angle for a target.
    /// </summary>
    void Launch()
    {
        Vector3 origin = transform.position;
        var aimPoint = _bullseye.position;
        aimPoint.y -= minusYDif;
        float distance_to_target = Vector3.Distance(origin, aimPoint);

        // Aims minusYDif below the target.
        transform.LookAt(aimPoint);
        // Velocity / Power required for the object to land on target at angle.
        float velocity = Mathf.Sqrt(distance_to_target * -Physics.gravity.y / Mathf.Sin(Mathf.Deg2Rad * _angle * 2));

        #region Set the launch velocities based on the calculations above.

        float vertical = velocity * Mathf.Sin(Mathf.Deg2Rad * _angle);
        float horizontal = velocity * Mathf.Cos(Mathf.Deg2Rad * _angle);
        Vector3 velocityToSet = new Vector3(0, vertical, horizontal);
        velocityToSet *= speed;
        // Apply the local velocity to the the world frame of reference.
        Vector3 worldVelocity = transform.TransformVector(velocityToSet);
        #endregion

        // Lerp rate rises by lerpToLerp each step up to the ceiling, so steering is soft at first.
        lerpToSpeed += lerpToLerp;
        lerpToSpeed = Mathf.Clamp(lerpToSpeed, 0, targeLerpSpeed);
        // Time.deltaTime returns the fixed step inside FixedUpdate.
        _rigidBody.velocity = Vector3.Lerp(_rigidBody.velocity, worldVelocity, Time.deltaTime * lerpToSpeed);
    }

    /// <summary>
    /// The angle becomes 30% of the input, for example 60° becomes 18°. Speed scales with that
    /// angle and is clamped to the range 0.3–10. The position argument is unused.
    /// </summary>
    internal void SetPositionOfLauncher(Vector3 position, float angle)
    {
        _angle = angle*0.3f;

        lerpToSpeed = 0;

        speed = 1;

        speed *= _angle;

        speed *= otherSpeed;

        speed = Mathf.Clamp(speed, 0.3f, 10);
    }
}
