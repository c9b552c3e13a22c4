/*
 * Walks the player between two markers with a linear lerp, playing a jump sound at each departure
 * and a second sound on outbound trips. While the player stands on endMarker, it shows Repair's
 * letter row in the Text and sets CanPlay, which Repair checks before it accepts keys. Anywhere
 * else the text is cleared and CanPlay is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovePlayer : MonoBehaviour
{
    public Text Input;
    public Transform startMarker;
    public Transform endMarker;
    public bool doonce = true;
    float startTime;
    float journeyLength;
    public float speed = 1f;
    public GameObject RepairManager;
    public AudioSource Jump;
    public AudioSource LetsGo;
    public bool doBack;
    public bool CanPlay;

    void Start()
    {
        gameObject.transform.position = startMarker.position;

    }

    void Update()
    {

        // Unity's Vector3 == compares approximately, and Lerp lands exactly on endMarker once the
        // fraction reaches 1.
        if(gameObject.transform.position == endMarker.transform.position)
        {
            string s = string.Join("", RepairManager.GetComponent<Repair>().mustWrite.ToArray());
            Input.text = s + " * 2";
            CanPlay = true;
        }

        if(gameObject.transform.position != endMarker.transform.position)
        {
            Input.text = "";
            CanPlay = false;
        }

        // Repair.Reset and TurnEnd set doonce to start a new trip; doBack chooses its direction.
        if (doonce)
        {
            Calculation();
            doonce = false;
        }

        Movement();
    }

    void Calculation()
    {
        Jump.Play();
        startTime = Time.time;
        if (!doBack)
        {
            LetsGo.Play();
            journeyLength = Vector3.Distance(startMarker.position, endMarker.position);
        }

        if (doBack)
        {
            journeyLength = Vector3.Distance(endMarker.position, startMarker.position);
        }
    }

    void Movement()
    {
        float distCovered = (Time.time - startTime) * speed;
        float fracJourney = distCovered / journeyLength;
        if (!doBack)
        {
            transform.position = Vector3.Lerp(startMarker.position, endMarker.position, fracJourney);
        }

        if (doBack)
        {
            transform.position = Vector3.Lerp(endMarker.position, startMarker.position, fracJourney);
        }

    }
}
