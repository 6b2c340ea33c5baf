/*
 * Makes a text label with a 2D collider act as a hover-highlighted menu button whose click action
 * depends on the GameObject's name: Start raises onStartClick, Quit exits the application, and
 * Restart clears Kata_Game.GameOver and reloads the Main level.
 */
using UnityEngine;

public class Kata_Button : MonoBehaviour {
    public delegate void OnStartClick ();

    public OnStartClick onStartClick;

    private TextMesh m_Text;

    private Color m_NormalColor;

    public Color m_selectColor;
    public Camera m_Camera;

    private void Awake () {
        m_Text = GetComponentInChildren<TextMesh>();
        m_NormalColor = m_Text.color;
    }

    // Update is called once per frame
    private void Update () {
        // The mouse position is projected through m_Camera, and only its x and y are tested
        // against this object's 2D collider, so m_Camera must be assigned.
        var pos = m_Camera.ScreenToWorldPoint(Input.mousePosition);

        var hit = collider2D.OverlapPoint(new Vector2(pos.x, pos.y));

        if (hit) {
            m_Text.color = m_selectColor;
            if (Input.GetMouseButtonUp(0)) {
                if (name.Contains("Start"))
                    onStartClick();
                else if (name.Contains("Quit")) {
                    Application.Quit();
                } else if (name.Contains("Restart")) {
                    Kata_Game.GameOver = false;
                    Camera.main.enabled = false;
                    Application.LoadLevel("Main");
                }
            }
        }
        else {
            m_Text.color = m_NormalColor;
        }
    }

    public void SetEnable (bool enable) {
        gameObject.SetActive(enable);
    }
}
