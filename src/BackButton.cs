using UnityEngine; 

public class BackButton : MonoBehaviour
{
    public static bool Disabled = false;

    #region Unity
    void Start()
    {
        m_button = GetComponent<UIButton>();
        m_button3D = GetComponent<UIButton3D>();
        // Stays enabled only when it quits the app or has a button to drive. Otherwise Update
        // never runs.
        this.enabled = m_quitApp || m_button != null || m_button3D != null;
    }

    void Update()
    {
        // Gamepad-exclusive back buttons ignore Escape while a gamepad is active.
        if (m_gamepadExclusive && UIGamepadManager.IsGamepadActive)
        {
            return;
        }

        // If we can't process input, don't fake button presses
        if (UIManager.instance == null || !UIManager.instance.enabled || UIManager.instance.blockInput || Disabled)
            return;

        bool escapePressed = Input.GetKeyDown(KeyCode.Escape);
        // A release is synthesised once the key is no longer held after a synthesised press, so
        // the button sees a press/release pair like a touch.
        bool releaseCondition = m_escapeDown && !Input.GetKey(KeyCode.Escape);
        if (escapePressed || releaseCondition)
        {
            // Act like the touch was pressed or released
            POINTER_INFO pointerInfo = new POINTER_INFO();
            pointerInfo.evt = escapePressed ? POINTER_INFO.INPUT_EVENT.PRESS : POINTER_INFO.INPUT_EVENT.RELEASE;

            if (m_button != null)
            {
                m_button.OnInput(pointerInfo);
            }

            if (m_button3D != null)
            {
                m_button3D.OnInput(pointerInfo);
            }

            // True only after a press frame. The release frame clears it so the release is sent
            // once.
            m_escapeDown = escapePressed;
        }

        if (m_quitApp && escapePressed)
        {
            // Time is frozen and the component disabled while the dialog is up, so further Escape
            // presses cannot open another dialog.
            Time.timeScale = 0.0f;
            this.enabled = false;

            ShowQuitDialog();
        }
    }

    void OnApplicationPause(bool _pause)
    {
        // The activity is finished only on the first pause after a confirmed quit has moved the
        // task to the back.
        if (_pause && m_isQuitting)
        {
            AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

            activity.Call("finish");
        }
    }
    #endregion

    private void ShowQuitDialog()
    {
        if (!Platform.ShowDialog(Language.Get("ID_QuitGame_Title"), Language.Get("ID_QuitGame_Desc"),
                             Language.Get("ID_CancelLC"), Language.Get("ID_OK"), OnAlertClosed))
        {
            // If no third party dialog presented, just resume the game
            OnAlertClosed(false);
        }
    }

    private void OnAlertClosed(bool _confirmed)
    {
        // Cancel resumes at time scale 1 and confirm keeps the game frozen. Either way the
        // component is re-enabled.
        float timeScale = 1.0f;
        if (_confirmed)
        {
            // Doesn't fully pause the game, at least try to move the game out of view in case someone pressed
            // back again which would pause the game until they resume again
            AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

            // Fullscreen activities like ours should dismiss to home screen when moving the task to the background
            m_isQuitting |= activity.Call<bool>("moveTaskToBack", true);

            timeScale = 0.0f;
        }

        Time.timeScale = timeScale;
        this.enabled = true;
    }

    private UIButton m_button;
    private UIButton3D m_button3D;
    private bool m_escapeDown;
    private bool m_isQuitting;

    public bool m_quitApp;
    public bool m_gamepadExclusive;
}
