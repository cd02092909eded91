/*
 * Rolls the player ball by physics from the input axes, times the run and applies speed boosts
 * from pickups. The first W, A, S or D press sets running and resets timepassed; from then Update
 * counts time up and boosttime down. Touching a Boost-tagged pickup while running sets speed to 10
 * for two seconds, spawns a replacement and destroys the one touched.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Rounder
{
    /// <summary>
    /// Example: 3.14159 with 2 decimals becomes Round(314.159) / 100 = 3.14.
    /// </summary>
    public static float RoundTo(float value, int decimals)
    {
        int multiplier = Mathf.FloorToInt(Mathf.Pow(10, decimals));
        return Mathf.Round(value * multiplier) / multiplier;
    }
}
public class MoveBall : MonoBehaviour
{
    private Rigidbody ballrb;
    public Text countText;
    public Text speedText;
    public Text smallcontrol;
    public int speed = 5;
    public float boosttime;
    public float timepassed;
    public float health = 100f;
    public RawImage listImage;
    public RawImage HControlImage;
    public GameObject startText;
    public bool running;
    public GameObject theBoost;
    private GameObject Boost;

    private void OnTriggerEnter(Collider other)
    {
        {
            if (other.gameObject.CompareTag("Boost") && running == true)
            {
                boosttime = 2;
                speed = 10;
                BoostSpawn();
                // Plays the sound on the object named Crystal, not on the pickup being destroyed.
                GameObject.Find("Crystal").GetComponent<Boost>().crystalsource.Play();
                Destroy(other.gameObject);
            
            }
        }
    }

    
   public void BoostSpawn()
    {
        Vector3 boostpos = new Vector3(Random.Range(-29.3f, 29.3f), 0.43f, Random.Range(-29.3f, 29.3f));
        Boost = Instantiate(theBoost, boostpos, Quaternion.Euler(new Vector3(90,0,0)));


    }
    

    // Start is called before the first frame update
    void Start()
    {
        ballrb = GetComponent<Rigidbody>();
        speedText.text = "Time: " + timepassed;
        for (int i = 0; i < 20; i++)
        {
            BoostSpawn();
        }
    }

    // Update is called once per frame
    void Update()
    {
        speedText.text = "Time: " + (Rounder.RoundTo(timepassed,2));
        if(Input.GetKey(KeyCode.H) && running == false) {
            listImage.enabled = true;
        }
        else
        {
            listImage.enabled = false;
        }
        if((Input.GetKeyDown(KeyCode.W) && running == false) ||Input.GetKeyDown(KeyCode.S) && running == false || Input.GetKeyDown(KeyCode.A) && running == false || Input.GetKeyDown(KeyCode.D) && running == false)
        {
            startText.SetActive(false);
            HControlImage.enabled = false;
            smallcontrol.enabled = true;
            running = true;
            timepassed = 0;
            
        }
        // Time runs only after the start text is hidden, so the timer stays at 0 before the first
        // move key.
        if(startText.activeInHierarchy == false)
        {

            timepassed += Time.deltaTime;
            boosttime -= Time.deltaTime;
            // When a boost ends, speed drops back to the base 5 and boosttime is held at 0.
            if(boosttime < 0)
            {
                boosttime = 0;
                speed = 5;
            }
        }
    }
    void FixedUpdate()
    {
        float movehori = Input.GetAxis("Horizontal");
        float movevert = Input.GetAxis("Vertical");
        Vector3 movement = new Vector3(movehori, 0.0f, movevert);
        // Applied per physics step; a boost doubles the force from 5 to 10 per unit of input.
        ballrb.AddForce(movement * speed);
    }
}
