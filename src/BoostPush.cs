/*
 * Moves a spinning object through waypoints while the player ball is running, and pulls the player
 * toward it with a sound on contact. It starts at a random spot, steps toward target[current] at
 * speedtornado units per second and moves to the next index once it is there.
 */
using UnityEngine;


    public class BoostPush : MonoBehaviour
    {
        public Transform[] target;
        public float speedtornado;
        private int current;
    public AudioSource SwoshSound;
    private float power = 300;
    
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            Vector3 away = other.transform.position - transform.position;
            away.Normalize();
            // away points from this object to the player, so the negated unit vector pulls the
            // player toward this object with a force of exactly power.
            other.GetComponent<Rigidbody>().AddForce(-away* power);
            SwoshSound.Play();
        }

    }

        // Start is called before the first frame update
        void Start()
        {
        SwoshSound = GetComponent<AudioSource>();
            transform.position = new Vector3(Random.Range(-29f,29f), 0.65f, Random.Range(-29f, 29f));
        }

        // Update is called once per frame
        void Update()
        {
            transform.Rotate(0, 1.5f, 0);
            if (GameObject.Find("Player"))
            {
                // While running is false this test fails, so the else branch advances current
                // every frame.
                if (transform.position != target[current].position && GameObject.Find("Player").GetComponent<MoveBall>().running)
                {

                    transform.position = Vector3.MoveTowards(transform.position, target[current].position, speedtornado * Time.deltaTime);
                }
                else
                {
                    current++;
                }
            }
            // Wraps after index 9, so waypoints 0 to 9 are visited in turn.
            if (current == 10)
            {
                current = 0;
            }
        }
    }
