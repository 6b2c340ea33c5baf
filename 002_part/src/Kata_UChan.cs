/*
 * Controls the character that follows the sphere, switching between idle and run animation and
 * running the death and win sequences. Die and Win play audio and animation, then a coroutine
 * freezes time and shows the restart button. Kata_Control keeps the character on the ground
 * through SetTransform.
 */
using System.Collections;
using UnityEngine;

public class Kata_UChan : MonoBehaviour {
    private Animator m_Animator;

    private float m_GroundPos;

    public AudioClip[] m_DieClip;
    public AudioClip m_WinClip;

    private AudioSource m_AudioSource;

    public Kata_Button m_RestartButton;

    public Kata_Camera m_Camera;
    public GameObject m_WinTransition;

    public void Awake () {
        // Time scale is global and survives a level reload, so it is restored here after a
        // finished game has set it to 0.
        Time.timeScale = 1;

        m_Animator = GetComponent<Animator>();
        m_AudioSource = GetComponent<AudioSource>();

        m_GroundPos = transform.position.y;

        animHash[0] = Animator.StringToHash("Wait0");
        animHash[1] = Animator.StringToHash("Wait1");
        animHash[2] = Animator.StringToHash("Wait2");
    }

    private void Start () {
        m_RestartButton.SetEnable(false);
    }

    private int[] animHash = new int[3];

    public void SetIdle (bool toggle) {
        if (toggle) {
            // Random.Range with integers excludes the upper bound, so it picks one of the three
            // idle states.
            m_Animator.Play(animHash[Random.Range(0, 3)]);
            m_Animator.SetFloat("Speed", 0);
        }
        else
            m_Animator.SetFloat("Speed", 1);
    }

    public void Die () {
        m_Animator.Play("DIE");
        Kata_Game.GameOver = true;
        m_AudioSource.clip = m_DieClip[Random.Range(0, m_DieClip.Length)];
        m_AudioSource.Play();
        StartCoroutine(WaitAnim(2));
    }

    public void Win () {
        m_Camera.StartWintransition(m_WinTransition);
        m_AudioSource.clip = m_WinClip;
        m_AudioSource.Play();
        StartCoroutine(WaitWin(0.48f));
    }

    private IEnumerator WaitWin (float seconds) {
        yield return new WaitForSeconds(seconds);
        m_Animator.Play("WIN");
        Time.timeScale = 0;
        m_RestartButton.SetEnable(true);
    }

    private IEnumerator WaitAnim (float seconds) {
        yield return new WaitForSeconds(seconds);
        Time.timeScale = 0;
        m_RestartButton.SetEnable(true);
    }

    /// <summary>
    /// Reports the game-over flag, so it is also true after a win.
    /// </summary>
    public bool IsDead () {
        return Kata_Game.GameOver;
    }

    public void SetTransform (Vector3 position, Quaternion rotation) {
        // Height is pinned to the y read in Awake, which keeps the character on the ground.
        position.y = m_GroundPos;

        transform.rotation = rotation;
        transform.position = position;
    }
}
