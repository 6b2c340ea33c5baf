/*
 * Orbits the camera around a target with horizontal mouse movement while keeping its own height,
 * and thins the scene fog over the first half second. After Kata_Game.GameOver is set and
 * StartWintransition has stored the current pose, the camera glides onto the transition object's
 * position and rotation instead. Kata_Control grows the orbit distance through GetDistance and
 * SetDistance.
 */
using UnityEngine;

public class Kata_Camera : MonoBehaviour {
    public Transform target;
    public float distance = 5.0f;
    public float xSpeed = 120.0f;
    public float ySpeed = 120.0f;
    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;
    public float distanceMin = .5f;
    public float distanceMax = 15f;

    private float x;
    private float y;

    private float fogValue = 0.012f;
    private float m_FadeTimer = 1.0f;
    private bool m_bFadeIn = true;

    private GameObject m_TransitionTarget;
    private Quaternion m_BaseRotation;
    private Vector3 m_BasePosition;
    private float m_TimeToTarget = 1.0f;

    // Use this for initialization
    private void Start () {
        var angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        // Make the rigid body not change rotation
        if (rigidbody)
            rigidbody.freezeRotation = true;

        // Fog takes the background colour and starts fully dense, so the scene opens hidden until
        // LateUpdate thins it.
        var camera = GetComponent<Camera>();
        RenderSettings.fog = true;
        RenderSettings.fogColor = camera.backgroundColor;
        RenderSettings.fogDensity = 1.0f;
    }

    public void StartWintransition (GameObject target) {
        m_TransitionTarget = target;
        m_BaseRotation = transform.rotation;
        m_BasePosition = transform.position;

    }

    private void LateUpdate () {
        if (target) {
            if (!Kata_Game.GameOver) {
                // Only yaw changes, and y keeps the starting pitch. The turn scales with distance:
                // with distance 5 and xSpeed 120, one unit of mouse X turns the camera 12 degrees.
                x += Input.GetAxis("Mouse X") * xSpeed * distance * 0.02f;
                var rotation = Quaternion.Euler(y, x, 0);
                var position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

                transform.rotation = rotation;
                position.y = transform.position.y;
                transform.position = position;
            }
        }

        // Handle transition to the win target


        if (Kata_Game.GameOver == true && m_TransitionTarget != null && m_TimeToTarget > 0.0f) {
            // The weight drops from 1 to 0 in half a second. A weight of 1 gives the stored base
            // pose and 0 gives the target's pose, where the camera then stays.
            m_TimeToTarget -= Time.deltaTime * 2.0f;
            if (m_TimeToTarget < 0.0f)
                m_TimeToTarget = 0.0f;
            transform.position = Vector3.Lerp(m_TransitionTarget.transform.position, m_BasePosition, m_TimeToTarget);
            transform.rotation = Quaternion.Lerp(m_TransitionTarget.transform.rotation, m_BaseRotation, m_TimeToTarget);
        }

        //Fade out at the start of the game
        if (m_FadeTimer > 0) {
            // At 2 per second the timer runs out in half a second, taking the density from 0.2
            // down to fogValue.
            m_FadeTimer -= Time.deltaTime * 2;
            if (m_bFadeIn)
                RenderSettings.fogDensity = Mathf.Lerp(fogValue, 0.2f, Mathf.Clamp(m_FadeTimer, 0f, 1f));
            else
                RenderSettings.fogDensity = Mathf.Lerp(0.2f, fogValue, Mathf.Clamp(m_FadeTimer, 0f, 1f));
        }
        else {
            m_bFadeIn = false;
        }
    }

    public float GetDistance () {
        return distance;
    }

    public void SetDistance (float newdistance) {
        distance = newdistance;
    }

    public static float ClampAngle (float angle, float min, float max) {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
