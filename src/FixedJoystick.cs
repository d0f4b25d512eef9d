/*
 * Joystick subclass that adds nothing; all of its behavior comes from the base class.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FixedJoystick : Joystick
{
}
