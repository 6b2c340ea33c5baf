/*
 * Runs the title screen: the intro music starts half a second after load. The Start button's
 * callback switches to the start clip and plays the character's jump, then after two seconds shows
 * the loading text and loads Main.
 */
using System.Collections;
using UnityEngine;

public class Kata_Intro : MonoBehaviour {
    private AudioListener m_Listener;
    public GameObject m_UChan;
    public AudioClip m_StartClip;

    public Kata_Button m_StartB;

    public TextMesh m_Loading;

    private void Start () {
        // Subscribing here lets Kata_Button's Start click reach StartGame.
        m_StartB.onStartClick += StartGame;
        StartCoroutine(WaitIntro(0.5f));
    }

    private IEnumerator WaitIntro (float seconds) {
        yield return new WaitForSeconds(seconds);
        audio.Play();
    }

    private void StartGame () {
        audio.Stop();
        audio.clip = m_StartClip;
        m_UChan.GetComponent<Animator>().Play("JUMP01");
        audio.Play();
        StartCoroutine(WaitGame(2f));
    }

    private IEnumerator WaitGame (float seconds) {
        yield return new WaitForSeconds(seconds);
        m_Loading.renderer.enabled = true;
        Application.LoadLevel("Main");
    }
}
