/*
 * Moves a spawned object from the start marker toward the target marker. Once Repair starts
 * calling MoveUp each frame, it lifts the object instead. At height 30 the object ends the turn,
 * asks the spawner for a replacement and destroys itself. Its life, drawn at Start, sets how long
 * Repair's letter row is.
 */
using UnityEngine;

public class MoveObjects : MonoBehaviour
{
    GameObject Spawner;
    GameObject StartMarker;
    GameObject EndMarker;
    GameObject GameManager;
    Transform startMarker;
    Transform endMarker;
    bool doonce = true;
    public float speed =1f;
    bool moveup;
    public int life;
    float startTime;
    float journeyLength;
    void Start()
    {
        // The integer overload excludes the upper bound, so life is 1 to 9.
        life = Random.Range(1, 10);
        GameManager = GameObject.FindGameObjectWithTag("GameController");
        Spawner = GameObject.FindGameObjectWithTag("Spawner");
        StartMarker = GameObject.FindGameObjectWithTag("ObjectStartPoint");
        EndMarker = GameObject.FindGameObjectWithTag("ObjectTargetPoint");

        startMarker = StartMarker.transform;
        endMarker = EndMarker.transform;
        gameObject.transform.position = startMarker.position;
         
    }

    void Update()
    {

        if (doonce)
        {
            Calculation();
            doonce = false;
        }

        // Height 30 ends the turn; TurnEnd runs before Spawn so the new item gets fresh flags,
        // then this one is destroyed at once, so that no script finds it later in this frame.
        if (gameObject.transform.position.y >= 30)
        {
            GameManager.GetComponent<EntireGameManager>().TurnEnd();
            Spawner.GetComponent<ObjectSpawner>().Spawn();
            DestroyImmediate(gameObject);
        }

        // After the first MoveUp the lerp stops, so it does not pull the object back toward the
        // target.
        if (!moveup)
        {
            Movement();
        }

    }

    void Calculation()
    {
        startTime = Time.time;
        journeyLength = Vector3.Distance(startMarker.position, endMarker.position);   
    }

    void Movement()
    {
        float distCovered = (Time.time - startTime) * speed;
        float fracJourney = distCovered / journeyLength;    
        transform.position = Vector3.Lerp(startMarker.position, endMarker.position, fracJourney);
    }

    public void MoveUp()
    {
        moveup = true;
        // Rises speed units per second; Repair calls this once per frame.
        gameObject.transform.position += new Vector3(0, 1, 0)  * speed * Time.deltaTime;
    }

 }
