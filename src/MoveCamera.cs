/*
 * Glides the camera between startMarker and endMarker at speed units per second, outbound while
 * doTravel is true and back when it is false. Repair.Reset and TurnEnd flip doTravel and set
 * doonce to restart the trip. While CameraShake is shaking, the glide pauses and the camera snaps
 * once to endMarker.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour
{
    public Transform startMarker;
    public Transform endMarker;
    public bool doonce = true;
    public bool doonce2 = true;
    float startTime;
    float journeyLength;
    public float speed =  1f;
    public bool doTravel=true;


    void Start()
    {
        gameObject.transform.position = startMarker.position;         
    }

    void Update()
    {
        if(doonce)
        {
            Calculation();
            doonce = false;
        }
 
        if(gameObject.GetComponent<CameraShake>().shakeDuration <= 0f )
        {            
            Movement();
            doonce2 = true;
        }

        // doonce2 is set again on every frame without a shake, so each new shake snaps the camera
        // only once.
        if(gameObject.GetComponent<CameraShake>().shakeDuration > 0f && doonce2)
        {
            gameObject.transform.position = endMarker.transform.position;
            doonce2 = false;
        }

    }


    void Calculation()
    {
        startTime = Time.time;
        if(doTravel)
        {
            journeyLength = Vector3.Distance(startMarker.position, endMarker.position);
        }

        if(!doTravel)
        {
            journeyLength = Vector3.Distance(endMarker.position, startMarker.position);
        }
    }

    void Movement()
    {
        float distCovered = (Time.time - startTime) * speed;
        // Fraction of the trip done; for example, a distance of 10 at speed 1 gives 0.5 after 5 s.
        // Lerp clamps values past 1 to the end point.
        float fracJourney = distCovered / journeyLength;
        if(doTravel)
        {
            transform.position = Vector3.Lerp(startMarker.position, endMarker.position, fracJourney);
        }

        if(!doTravel)
        {
            transform.position = Vector3.Lerp(endMarker.position, startMarker.position, fracJourney);
        }

    }
}
