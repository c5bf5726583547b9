/*
 * Moves the object along its own forward axis each frame at a speed that starts at the starting
 * value, grows by the acceleration per second and is held between the min and max composite
 * values.
 */
using UnityEngine;

public class AcceleratedMovementController : MonoBehaviour 
{
    [SerializeField]
    private FloatLinearAttribute acceleration;
    [SerializeField]
    private FloatLinearAttribute startingSpeed;
    [SerializeField]
    private FloatLinearAttribute minSpeed;
    [SerializeField]
    private FloatLinearAttribute maxSpeed;

    private float speed;

    public FloatLinearAttribute Acceleration
    {
        get
        {
            return acceleration;
        }
    }
    public FloatLinearAttribute StartingSpeed
    {
        get
        {
            return startingSpeed;
        }
    }
    public FloatLinearAttribute MinSpeed
    {
        get
        {
            return minSpeed;
        }
    }
    public FloatLinearAttribute MaxSpeed
    {
        get
        {
            return maxSpeed;
        }
    }
    public float Speed
    {
        get
        {
            return speed;
        }
        set
        {
            // Every write, including the += in Update, is clamped here; e.g. with min 2 and max
            // 10, writing 12 stores 10.
            speed = Mathf.Clamp(value, MinSpeed.CompositeValue, MaxSpeed.CompositeValue);
        }
    }

    public void Start()
    {
        Speed = StartingSpeed.CompositeValue;
    }

    public void Update()
    {
        Speed += Acceleration.CompositeValue * Time.deltaTime;

        Vector3 unscaledVelocity = transform.TransformDirection(Vector3.forward);
        // Multiplying by deltaTime makes Speed a distance per second regardless of frame rate.
        Vector3 velocity = unscaledVelocity * Speed * Time.deltaTime;
        transform.position += velocity;
    }
}
