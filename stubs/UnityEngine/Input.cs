// A plain stand-in for the Unity engine: input state that the program sets, the screen, cameras and GUI buttons.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum KeyCode {
        UpArrow = 273,
        Mouse0 = 323
    }

    public static class Input {
        /// <summary>Stand-in: the keys and mouse buttons held now.</summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        /// <summary>Stand-in: the axes by name; each keeps its value until it is set again.</summary>
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        static HashSet<KeyCode> last = new HashSet<KeyCode>();

        public static bool GetKey (KeyCode key) => held.Contains(key);
        public static bool GetMouseButton (int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp (int button) => last.Contains(KeyCode.Mouse0 + button) && !GetMouseButton(button);
        public static float GetAxis (string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;

        public static void ResetInputAxes () {
            held.Clear();
            axes.Clear();
            last.Clear();
        }

        internal static void EndFrame () => last = new HashSet<KeyCode>(held);
    }

    /// <summary>The screen, in pixels; (0, 0) is the bottom left.</summary>
    public static class Screen {
        public const int width = 800, height = 600;
    }

    public class Camera : Behaviour {
        public Color backgroundColor;
        /// <summary>Half the screen's height in world units.</summary>
        public float orthographicSize = 5;

        public static Camera main => (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled);

        /// <summary>As an orthographic camera: the screen's centre is the camera's position.</summary>
        public Vector3 ScreenToWorldPoint (Vector3 p) {
            var scale = 2 * orthographicSize / Screen.height;
            return transform.position + transform.rotation * new Vector3((p.x - Screen.width / 2f) * scale, (p.y - Screen.height / 2f) * scale, p.z);
        }
    }

    public static class GUILayout {
        /// <summary>Each button is 100 x 20 pixels, stacked down from the screen's top-left corner.</summary>
        public const int buttonWidth = 100, buttonHeight = 20;
        internal static int next;

        /// <summary>True in the frame that a click (the left button's release) lands on it.</summary>
        public static bool Button (string text) {
            var top = buttonHeight * next++;
            var y = Screen.height - Input.mousePosition.y;
            return Input.GetMouseButtonUp(0) && Input.mousePosition.x >= 0 && Input.mousePosition.x < buttonWidth && y >= top && y < top + buttonHeight;
        }
    }
}
