/*
 * Drives the player's rolling sphere: the up arrow pushes it along the camera's flattened forward
 * direction, and Kata_UChan is placed between the sphere and the camera on each late update.
 * Collisions decide the game. Absorbable zombies and pickable objects stick to the sphere and grow
 * its collider and the camera distance, stronger zombies end the game through Die, and touching
 * the spawner once everything is collected triggers the win. Kata_Game's static layers,
 * ZombieLevel and PickablePercentage choose among these cases.
 */
using UnityEngine;

public class Kata_Control : MonoBehaviour {
    public Kata_UChan m_MySweetPrince;

    public Kata_Camera m_Camera;
    public GameObject m_Decoy;

    public GameObject m_Sphere;

    private SphereCollider m_Collider;

    public float m_Speed = 10;

    private bool m_IsMoving;

    private float m_LooseLerp;
    private Vector3 m_currentScale;

    public float m_GrowingRate = 0.5f;

    public ParticleSystem m_Explosion;

    public float m_UchanDistance = 12;

    private AudioSource m_AudioSource;

    public AudioClip m_CollectSOund;
    public AudioClip m_DieSOund;

    // Use this for initialization
    private void Start () {
        m_Collider = GetComponent<SphereCollider>();

        m_AudioSource = GetComponentInChildren<AudioSource>();
        m_MySweetPrince.SetIdle(true);
    }

    // Update is called once per frame
    private void Update () {
        // Animate Loose 
        if (m_Explosion.isPlaying && m_LooseLerp < 1) {
            // Once Die starts the explosion, the sphere shrinks from its saved scale to nothing
            // over half a second.
            m_LooseLerp += Time.deltaTime * 2;
            if (m_LooseLerp > 1f)
                m_LooseLerp = 1f;
            transform.localScale = Vector3.Lerp(m_currentScale, Vector3.zero, m_LooseLerp);
        }


        if (!Kata_Game.GameOver) {
            if (Input.GetKey(KeyCode.UpArrow)) {
                if (!m_IsMoving) {
                    m_IsMoving = true;
                    m_MySweetPrince.SetIdle(false);
                }

                var forward = Camera.main.transform.forward;
                forward.y = 0;
                forward.Normalize();

                rigidbody.AddForce(forward * m_Speed * Time.deltaTime);
            }
            else if (m_IsMoving) {
                m_IsMoving = false;
                m_MySweetPrince.SetIdle(true);
            }
        }
    }

    // Update the uchan's position and the decoy
    private void LateUpdate () {
        if (!Kata_Game.GameOver) {
            var forward = m_Camera.transform.position - transform.position;
            forward.Normalize();

            // The character sits m_UchanDistance radii toward the camera, using the collider's
            // unscaled radius. For example, radius 0.5 and distance 12 put it 6 units from the
            // sphere's centre.
            var decoyPos = transform.position + m_Collider.radius * m_UchanDistance * forward;
            m_MySweetPrince.SetTransform(decoyPos, m_Decoy.transform.rotation);
        }
    }

    private float GetVolume () {
        // Returns the cube of ten times the radius; for example, radius 0.5 gives 125.
        return m_Collider.radius * 10 * (m_Collider.radius * 10) * (m_Collider.radius * 10);
    }

    private void Die () {
        // IsDead reports Kata_Game.GameOver, so Die acts only once and not at all after a win.
        if (!m_MySweetPrince.IsDead()) {
            m_currentScale = transform.localScale;
            m_Explosion.transform.position = transform.position;

            // Making the body kinematic and disabling the collider stop the shrinking sphere from
            // moving or colliding.
            rigidbody.isKinematic = true;
            collider.enabled = false;

            m_MySweetPrince.Die();
            m_Explosion.Play();

            m_AudioSource.pitch = 1;
            m_AudioSource.clip = m_DieSOund;
            m_AudioSource.Play();
        }
    }

    // Colision handling
    private void OnCollisionEnter (Collision collision) {
        var obj = collision.collider.gameObject;
        if (obj.layer == Kata_Game.ZombieBigLayerIndex ||
            obj.layer == Kata_Game.ZombieMiddleLayerIndex ||
            obj.layer == Kata_Game.ZombieSmallLayerIndex) {
            // Small zombies become absorbable at ZombieLevel 1 and middle ones at 2. Big zombies,
            // and any zombie that is not yet absorbable, kill the player.
            if (obj.layer == Kata_Game.ZombieSmallLayerIndex && Kata_Game.ZombieLevel > 0 ||
                obj.layer == Kata_Game.ZombieMiddleLayerIndex && Kata_Game.ZombieLevel > 1) {
                var zombie = obj.GetComponent<Kata_Zombie>();
                zombie.m_Animator.enabled = false;
                zombie.enabled = false;

                obj.rigidbody.isKinematic = true;
                // Moving the zombie to the SimpleObject layer stops it matching any collision
                // branch again and lets Kata_Map hide its marker.
                obj.layer = Kata_Game.SimpleObjectLayerIndex;
                obj.transform.localScale = obj.transform.localScale * 0.9f;

                // Only an exact BoxCollider is halved. With its rigidbody destroyed and the object
                // parented below, its collider joins the sphere's own body.
                if (obj.collider.GetType() == typeof(BoxCollider)) {
                    var box = (BoxCollider)obj.collider;
                    box.size = new Vector3(box.size.x * 0.5f, box.size.y * 0.5f, box.size.z * 0.5f);
                }
                m_Collider.radius += m_GrowingRate;

                m_AudioSource.Play();

                m_Camera.SetDistance(m_Camera.GetDistance() + 0.01f);
                Destroy(obj.rigidbody);
                obj.transform.position = collision.contacts[0].point;
                obj.transform.parent = transform;

            }
            else {
                Die();
            }
        }
        else if (obj.layer == Kata_Game.ZombieSpawnLayer) {
            // The spawner ends the game only once every pickable is collected; earlier contact
            // does nothing.
            if (Kata_Game.PickablePercentage >= 100 && !Kata_Game.GameOver) {
                renderer.enabled = false;
                m_Sphere.renderer.enabled = false;
                Kata_Game.GameOver = true;
                transform.localScale = new Vector3(1, 1, 1);
                m_MySweetPrince.Win();
            }
        }
        else if (obj.rigidbody && obj.layer == Kata_Game.StickyObjectLayerIndex) {
            // Decrementing this shared counter is how Kata_Game computes PickablePercentage.
            Kata_Game.PickableToCollect--;

            m_AudioSource.pitch = Random.Range(0.35f, 1f);
            m_AudioSource.Play();
            obj.rigidbody.isKinematic = true;
            obj.layer = Kata_Game.SimpleObjectLayerIndex;

            if (obj.collider.GetType() == typeof(BoxCollider)) {
                var box = (BoxCollider)obj.collider;
                box.size = new Vector3(box.size.x * 0.5f, box.size.y * 0.5f, box.size.z * 0.5f);
            }
            m_Collider.radius += m_GrowingRate;

            m_Camera.SetDistance(m_Camera.GetDistance() + 0.01f);
            Destroy(obj.rigidbody);
            obj.transform.position = collision.contacts[0].point;
            obj.transform.parent = transform;
        }
    }
}
