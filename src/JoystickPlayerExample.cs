/*
 * Pushes a 3D rigidbody across the XZ plane from joystick input on each physics step, as an
 * instant velocity change scaled by speed and the fixed delta time.
 */
using UnityEngine;

public class JoystickPlayerExample : MonoBehaviour
{
    public float speed;

    public VariableJoystick variableJoystick;

    public Rigidbody rb;

    public void FixedUpdate()
    {
        Vector3 force = Vector3.forward * variableJoystick.Vertical + Vector3.right * variableJoystick.Horizontal;
        rb.AddForce(force * speed * Time.fixedDeltaTime, ForceMode.VelocityChange);
    }
}
