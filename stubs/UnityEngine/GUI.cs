// Stand-in for the game engine's immediate-mode GUI (Unity). Nothing is rendered: each control drawn
// is recorded with its text and on-screen rect, and a click the host gives makes the control under it
// answer once.
using System.Linq;

namespace UnityEngine
{
    public sealed class GUIContent
    {
        public string text;

        public GUIContent(string _text)
        {
            text = _text;
        }
    }

    public sealed class GUIStyle
    {
        private const float c_charWidth = 12.0f;
        private const float c_lineHeight = 24.0f;

        public string name;

        /// <summary>
        /// Every character counts as 12 pixels wide on a single 24-pixel line; Unity measures the
        /// text with the style's font, padding and wrapping.
        /// </summary>
        public Vector2 CalcSize(GUIContent _content)
        {
            return new Vector2(_content.text.Length * c_charWidth, c_lineHeight);
        }
    }

    public sealed class GUISkin
    {
        public GUIStyle[] customStyles = new GUIStyle[0];

        /// <summary>
        /// Null for a style the skin does not hold.
        /// </summary>
        public GUIStyle FindStyle(string _styleName)
        {
            return customStyles.FirstOrDefault(s => s.name == _styleName);
        }
    }

    public sealed class DrawnControl
    {
        public string m_kind;
        public string m_text;
        public Rect m_rect;
    }

    public static class GUI
    {
        public static GUISkin skin;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;

        /// <summary>
        /// Every control in this stub ignores its style argument; Unity draws the control with it.
        /// </summary>
        public static void Label(Rect _position, GUIContent _content, GUIStyle _style)
        {
            Draw("Label", _content.text, _position);
        }

        public static void Label(Rect _position, string _text, GUIStyle _style)
        {
            Draw("Label", _text, _position);
        }

        public static bool Button(Rect _position, GUIContent _content, GUIStyle _style)
        {
            return Draw("Button", _content.text, _position);
        }

        public static bool Button(Rect _position, string _text, GUIStyle _style)
        {
            return Draw("Button", _text, _position);
        }

        public static bool Toggle(Rect _position, bool _value, string _text)
        {
            return Draw("Toggle", _text, _position) ? !_value : _value;
        }

        /// <summary>
        /// _xCount cells a row, filled row by row; the cell clicked becomes the selection.
        /// </summary>
        public static int SelectionGrid(Rect _position, int _selected, GUIContent[] _texts, int _xCount)
        {
            int rows = (_texts.Length + _xCount - 1) / _xCount;
            float width = _position.width / _xCount;
            float height = _position.height / rows;
            for (int i = 0; i < _texts.Length; ++i)
            {
                Rect cell = new Rect(_position.x + (i % _xCount) * width, _position.y + (i / _xCount) * height, width, height);
                if (Draw("SelectionGrid", _texts[i].text, cell))
                {
                    _selected = i;
                }
            }

            return _selected;
        }

        private static bool Draw(string _kind, string _text, Rect _position)
        {
            Vector3 min = matrix.MultiplyPoint3x4(new Vector3(_position.x, _position.y, 0.0f));
            Vector3 max = matrix.MultiplyPoint3x4(new Vector3(_position.x + _position.width, _position.y + _position.height, 0.0f));
            Rect onScreen = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
            Engine.s_drawn.Add(new DrawnControl { m_kind = _kind, m_text = _text, m_rect = onScreen });

            if (_kind == "Label" || !Engine.s_click.HasValue || !onScreen.Contains(Engine.s_click.Value))
            {
                return false;
            }

            Engine.s_click = null;
            return true;
        }
    }
}
