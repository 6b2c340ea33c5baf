/*
 * Moves the katamari or any zombie that enters this trigger to m_Gate's position; objects on other
 * layers are left where they are.
 */
using UnityEngine;

public class Kata_Teleport : MonoBehaviour {
    public GameObject m_Gate;

    private void OnTriggerEnter (Collider other) {
        if (other.gameObject.layer == Kata_Game.KatamariLayerIndex || other.gameObject.layer == Kata_Game.ZombieBigLayerIndex || other.gameObject.layer == Kata_Game.ZombieSmallLayerIndex || other.gameObject.layer == Kata_Game.ZombieMiddleLayerIndex) {
            other.gameObject.transform.position = m_Gate.transform.position;
        }
    }
}
