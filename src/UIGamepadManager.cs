/*
 * Polls the engine's joystick list on every read. A slot whose name is null or empty is skipped,
 * so only a named entry counts as a connected gamepad.
 */
using UnityEngine;

public static class UIGamepadManager
{
    /// <summary>
    /// True while a gamepad is connected.
    /// </summary>
    public static bool IsGamepadActive
    {
        get
        {
            foreach (string joystickName in Input.GetJoystickNames())
            {
                if (!string.IsNullOrEmpty(joystickName))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
