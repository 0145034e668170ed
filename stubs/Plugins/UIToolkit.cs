// Stand-in for the UI toolkit plug-in, which can't be had here: buttons that take pointer input, the
// UI manager and a panel that slides in and out.
using System;
using UnityEngine;

public struct POINTER_INFO
{
    public enum INPUT_EVENT
    {
        PRESS,
        RELEASE,
    }

    public INPUT_EVENT evt;
}

/// <summary>
/// A press then a release clicks the button, which does what the host set it to do.
/// </summary>
public abstract class UIPressableControl : MonoBehaviour
{
    public Action m_onClick;

    public void OnInput(POINTER_INFO _pointer)
    {
        if (_pointer.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            m_pressed = true;
        }
        else if (m_pressed)
        {
            m_pressed = false;
            m_onClick();
        }
    }

    private bool m_pressed;
}

public class UIButton : UIPressableControl
{
}

public class UIButton3D : UIPressableControl
{
}

public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public bool blockInput;

    private void Awake()
    {
        instance = this;
    }
}

public class UIBistateInteractivePanel : MonoBehaviour
{
    public void BringIn()
    {
        gameObject.SetActiveRecursively(true);
    }

    public void Dismiss()
    {
        gameObject.SetActiveRecursively(false);
    }
}
