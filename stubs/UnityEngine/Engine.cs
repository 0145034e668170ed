// Stand-in for the game engine's player loop and services (Unity), which is not rebuilt here. A host
// program or a test drives it instead of the engine: it runs frames, sends focus and pause, presses
// keys and clicks the screen; the engine's log goes to the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>
    /// The player loop. Each frame: fixed update, Start, Update, coroutines, OnGUI, end of frame,
    /// then the deferred destroys and level load.
    /// </summary>
    public static class Engine
    {
        public const float c_frameTime = 0.02f;

        public static Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
        public static List<string> s_log = new List<string>();
        public static List<string> s_openedUrls = new List<string>();
        public static bool s_quit;

        /// <summary>
        /// An asset that is not in the scene: its components do not wake until it is instantiated.
        /// </summary>
        public static GameObject Prefab(string _name)
        {
            GameObject prefab = new GameObject(_name);
            prefab.m_isPrefab = true;
            return prefab;
        }

        public static void Run(int _frames)
        {
            for (int i = 0; i < _frames && !s_quit; ++i)
            {
                Frame();
            }
        }

        /// <summary>
        /// Runs frames until _done holds, at most _maxFrames of them or until the game quits.
        /// </summary>
        public static bool RunUntil(Func<bool> _done, int _maxFrames)
        {
            for (int i = 0; i < _maxFrames && !s_quit && !_done(); ++i)
            {
                Frame();
            }

            return _done();
        }

        public static void Frame()
        {
            ++s_frame;
            // Each frame advances by a fixed 0.02 seconds times timeScale, and maximumDeltaTime is
            // never applied; Unity measures deltaTime from real elapsed time and caps it at
            // maximumDeltaTime.
            Time.deltaTime = c_frameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            // No FixedUpdate message is sent here, and fixed-update waits resume exactly once per
            // frame; Unity runs FixedUpdate zero or more times a frame, depending on the time that
            // has passed.
            Resume(r => r.m_wait is WaitForFixedUpdate);
            foreach (MonoBehaviour behaviour in LiveBehaviours().Where(b => !b.m_started))
            {
                behaviour.m_started = true;
                behaviour.Send("Start", out object routine);
                if (routine is IEnumerator)
                {
                    Step(new Routine { m_owner = behaviour, m_body = (IEnumerator)routine });
                }
            }

            foreach (MonoBehaviour behaviour in LiveBehaviours().Where(b => b.m_started))
            {
                if (behaviour.enabled && behaviour.gameObject.IsLive)
                {
                    behaviour.Send("Update");
                }
            }

            Resume(r => r.m_wait == null || (r.m_wait is WaitForSeconds && Time.time >= r.m_resumeTime));

            // A click is an input event of its own before the repaint, as in the engine's GUI.
            if (s_click.HasValue)
            {
                DrawGUI();
                s_click = null;
            }

            // OnGUI runs once for the repaint here, plus once more when there is a click; Unity
            // calls it for at least a layout event and a repaint event every frame.
            DrawGUI();
            Resume(r => r.m_wait is WaitForEndOfFrame);

            foreach (Object destroyed in s_pendingDestroys.ToArray())
            {
                DestroyNow(destroyed);
            }

            s_pendingDestroys.Clear();
            if (s_pendingLevel != null)
            {
                LoadLevel();
            }
        }

        public static void Focus(bool _focus)
        {
            Broadcast("OnApplicationFocus", _focus);
        }

        public static void Pause(bool _pause)
        {
            Broadcast("OnApplicationPause", _pause);
        }

        /// <summary>
        /// The key goes down in the next frame and stays held until released.
        /// </summary>
        public static void PressKey(KeyCode _key)
        {
            s_keysHeld.Add(_key);
            s_keyDownFrames[_key] = s_frame + 1;
        }

        public static void ReleaseKey(KeyCode _key)
        {
            s_keysHeld.Remove(_key);
        }

        /// <summary>
        /// The control under this screen point answers once, in the next frame's GUI.
        /// </summary>
        public static void Click(Vector2 _point)
        {
            s_click = _point;
        }

        /// <summary>
        /// What the last OnGUI pass drew, as the player would read it.
        /// </summary>
        public static List<DrawnControl> s_drawn = new List<DrawnControl>();

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return s_objects.Where(g => g.IsLive).ToArray();
        }

        /// <summary>
        /// Only Awake is sent here, and OnEnable and OnDisable are never sent; Unity sends OnEnable
        /// right after Awake to an enabled behaviour.
        /// </summary>
        internal static void Awake(Component _component)
        {
            MonoBehaviour behaviour = _component as MonoBehaviour;
            if (behaviour != null && !behaviour.m_awoken)
            {
                behaviour.m_awoken = true;
                behaviour.Send("Awake");
            }
        }

        /// <summary>
        /// Copies the object with its children and components, field values included; references
        /// to its own parts point at the copy.
        /// </summary>
        internal static Object Instantiate(Object _original)
        {
            GameObject source = _original as GameObject ?? ((Component)_original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            Copy(source, null, copies).name = source.name + "(Clone)";
            // Every declared instance field is copied, private ones included, and only arrays are
            // cloned, so other reference values are shared with the original; Unity copies just
            // the serialized fields and gives non-serialized ones their default values.
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
                    }
                }

                if (pair.Key is MonoBehaviour)
                {
                    ((MonoBehaviour)pair.Value).enabled = ((MonoBehaviour)pair.Key).enabled;
                }
            }

            foreach (Component copy in copies.Values.OfType<Component>().Where(c => c.gameObject.IsLive).ToArray())
            {
                Awake(copy);
            }

            return copies[_original];
        }

        private static GameObject Copy(GameObject _source, Transform _parent, Dictionary<Object, Object> _copies)
        {
            GameObject copy = new GameObject(_source.name);
            copy.tag = _source.tag;
            copy.m_activeSelf = _source.m_activeSelf;
            copy.transform.position = _source.transform.position;
            copy.transform.rotation = _source.transform.rotation;
            copy.transform.parent = _parent;
            _copies[_source] = copy;
            _copies[_source.transform] = copy.transform;
            foreach (Component component in _source.m_components)
            {
                Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                componentCopy.gameObject = copy;
                copy.m_components.Add(componentCopy);
                _copies[component] = componentCopy;
            }

            foreach (Transform child in _source.transform.m_children)
            {
                Copy(child.gameObject, copy.transform, _copies);
            }

            return copy;
        }

        private static object Remap(object _value, Dictionary<Object, Object> _copies)
        {
            Object copy;
            if (_value is Object && _copies.TryGetValue((Object)_value, out copy))
            {
                return copy;
            }

            Array array = _value as Array;
            if (array != null)
            {
                array = (Array)array.Clone();
                for (int i = 0; i < array.Length; ++i)
                {
                    array.SetValue(Remap(array.GetValue(i), _copies), i);
                }

                return array;
            }

            return _value;
        }

        private static void DestroyNow(Object _object)
        {
            GameObject gameObject = _object as GameObject;
            if (gameObject == null)
            {
                Component component = (Component)_object;
                component.gameObject.m_components.Remove(component);
                SendDestroy(component);
                return;
            }

            foreach (Transform child in gameObject.transform.m_children.ToArray())
            {
                DestroyNow(child.gameObject);
            }

            gameObject.m_components.ForEach(SendDestroy);
            gameObject.m_destroyed = true;
            gameObject.transform.parent = null;
            s_objects.Remove(gameObject);
        }

        private static void SendDestroy(Component _component)
        {
            if (!_component.m_destroyed && _component is MonoBehaviour && ((MonoBehaviour)_component).m_awoken)
            {
                _component.Send("OnDestroy");
            }

            _component.m_destroyed = true;
        }

        /// <summary>
        /// The objects not kept are destroyed. Scenes are not written: the level loaded is empty.
        /// </summary>
        private static void LoadLevel()
        {
            string level = s_pendingLevel;
            s_pendingLevel = null;
            foreach (GameObject gameObject in s_objects.ToArray())
            {
                if (gameObject.transform.parent == null && !gameObject.m_keepOnLoad && !gameObject.m_isPrefab)
                {
                    DestroyNow(gameObject);
                }
            }

            s_loadedLevel = level;
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            return LiveObjects().SelectMany(g => g.m_components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
        }

        private static void Broadcast(string _message, bool _value)
        {
            foreach (MonoBehaviour behaviour in LiveObjects().SelectMany(g => g.m_components).OfType<MonoBehaviour>())
            {
                behaviour.Send(_message, _value);
            }
        }

        private static void DrawGUI()
        {
            s_drawn.Clear();
            foreach (MonoBehaviour behaviour in LiveBehaviours().Where(b => b.m_started))
            {
                behaviour.Send("OnGUI");
            }
        }

        /// <summary>
        /// Resumes the coroutines whose wait is over; a wait begun this frame ends in a later one,
        /// except a wait for the end of this frame.
        /// </summary>
        private static void Resume(Func<Routine, bool> _ready)
        {
            foreach (Routine routine in s_routines.ToArray())
            {
                if (routine.m_owner.m_destroyed)
                {
                    s_routines.Remove(routine);
                }
                else if ((routine.m_frame < s_frame || routine.m_wait is WaitForEndOfFrame) && _ready(routine))
                {
                    Step(routine);
                }
            }
        }

        private static void Step(Routine _routine)
        {
            s_routines.Remove(_routine);
            if (_routine.m_body.MoveNext())
            {
                _routine.m_wait = _routine.m_body.Current;
                _routine.m_frame = s_frame;
                if (_routine.m_wait is WaitForSeconds)
                {
                    _routine.m_resumeTime = Time.time + ((WaitForSeconds)_routine.m_wait).m_seconds;
                }

                s_routines.Add(_routine);
            }
        }

        private sealed class Routine
        {
            public MonoBehaviour m_owner;
            public IEnumerator m_body;
            public object m_wait;
            public int m_frame;
            public float m_resumeTime;
        }

        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static List<Object> s_pendingDestroys = new List<Object>();
        internal static string s_pendingLevel;
        internal static string s_loadedLevel;
        internal static Vector2? s_click;
        internal static HashSet<KeyCode> s_keysHeld = new HashSet<KeyCode>();
        internal static Dictionary<KeyCode, int> s_keyDownFrames = new Dictionary<KeyCode, int>();
        private static List<Routine> s_routines = new List<Routine>();
        internal static int s_frame;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float _seconds)
        {
            m_seconds = _seconds;
        }

        internal float m_seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public static class Time
    {
        public static float timeScale = 1.0f;
        public static float maximumDeltaTime = 0.3333333f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer,
        Android,
    }

    public static class Application
    {
        /// <summary>
        /// Always true here; Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying
        {
            get { return true; }
        }

        public static RuntimePlatform platform
        {
            // Fixed at Android whatever machine runs this; Unity reports the platform actually
            // running.
            get { return RuntimePlatform.Android; }
        }

        public static string loadedLevelName
        {
            get { return Engine.s_loadedLevel; }
        }

        /// <summary>
        /// The level loads at the end of the frame.
        /// </summary>
        public static void LoadLevel(string _name)
        {
            Engine.s_pendingLevel = _name;
        }

        public static void Quit()
        {
            // Logs the call and only stops Run and RunUntil from starting more frames; Unity
            // closes the player, and ignores the call in the editor.
            Debug.Log("Quit");
            Engine.s_quit = true;
        }

        public static void OpenURL(string _url)
        {
            // The URL is logged and recorded for the host, not opened as Unity would open it.
            Debug.Log("Opening " + _url);
            Engine.s_openedUrls.Add(_url);
        }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        /// <summary>
        /// The gamepads connected, as the host sets them.
        /// </summary>
        public static string[] s_joystickNames = new string[0];

        public static bool GetKeyDown(KeyCode _key)
        {
            int frame;
            return Engine.s_keyDownFrames.TryGetValue(_key, out frame) && frame == Engine.s_frame;
        }

        public static bool GetKey(KeyCode _key)
        {
            return Engine.s_keysHeld.Contains(_key);
        }

        public static string[] GetJoystickNames()
        {
            return s_joystickNames;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The object the host registered under the path, null otherwise.
        /// </summary>
        public static Object Load(string _path)
        {
            Object found;
            Engine.s_resources.TryGetValue(_path, out found);
            return found;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// _context is ignored here; Unity uses it to highlight that object in the editor.
        /// </summary>
        public static void Log(object _message, Object _context = null)
        {
            Write("Log", _message);
        }

        public static void LogWarning(object _message, Object _context = null)
        {
            Write("Warning", _message);
        }

        public static void LogError(object _message, Object _context = null)
        {
            Write("Error", _message);
        }

        private static void Write(string _level, object _message)
        {
            string line = "[" + _level + "] " + _message;
            Engine.s_log.Add(line);
            Console.WriteLine(line);
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString()
        {
            return string.Format("{0} x {1} @ {2}Hz", width, height, refreshRate);
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
    }

    /// <summary>
    /// The stand-in device's screen.
    /// </summary>
    public static class Screen
    {
        /// <summary>
        /// A plain field here, so setting it rotates nothing; Unity's property asks the device to
        /// change orientation.
        /// </summary>
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;

        public static int width
        {
            // Width and height are fixed at 1280 by 800; Unity gives the current screen or window
            // size in pixels.
            get { return 1280; }
        }

        public static int height
        {
            get { return 800; }
        }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height, refreshRate = 60 }; }
        }
    }

    /// <summary>
    /// Read from this machine; it has no graphics device.
    /// </summary>
    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return Environment.MachineName; }
        }

        public static string graphicsDeviceName
        {
            get { return "Null Device"; }
        }

        public static string graphicsDeviceVendor
        {
            get { return "Unknown"; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }

    /// <summary>
    /// The device's preference storage, in memory.
    /// </summary>
    public static class PlayerPrefs
    {
        public static int GetInt(string _key, int _defaultValue = 0)
        {
            int value;
            return s_values.TryGetValue(_key, out value) ? value : _defaultValue;
        }

        public static void SetInt(string _key, int _value)
        {
            s_values[_key] = _value;
        }

        /// <summary>
        /// Values live only in this dictionary and are lost when the process ends; Unity writes
        /// PlayerPrefs to the device's storage, so they last between runs.
        /// </summary>
        private static Dictionary<string, int> s_values = new Dictionary<string, int>();
    }

    public enum FullScreenMovieControlMode
    {
        CancelOnInput,
    }

    public enum FullScreenMovieScalingMode
    {
        AspectFit,
    }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string _path, Color _bgColor, FullScreenMovieControlMode _controlMode, FullScreenMovieScalingMode _scalingMode)
        {
            // Only logs the path; Unity plays the movie full screen on mobile devices.
            Debug.Log("Playing movie " + _path);
        }
    }
}
