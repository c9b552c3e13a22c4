/*
 * Sequences each turn on a timer: Awake disables the UI, camera, player and object scripts, and
 * Update re-enables them in stages as time grows. TurnEnd, called by MoveObjects when the object
 * rises out of play, rewinds time to 2 and resets flags and lists on Repair, MoveCamera and
 * MovePlayer, so the next turn replays the intro.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EntireGameManager : MonoBehaviour
{

    public GameObject Player;
    GameObject Object;
    public GameObject UIManager;
    public GameObject Camera;
    public GameObject RepairManager;
    float time;

    void Awake()
    {
        Object = GameObject.FindGameObjectWithTag("Object");
        UIManager.GetComponent<UIManager>().enabled = false;
        Camera.GetComponent<MoveCamera>().enabled = false;
        Camera.GetComponent<CameraShake>().enabled = false;
        Player.GetComponent<MovePlayer>().enabled = false;
        Object.GetComponent<MoveObjects>().enabled = false;

    }

    void Update()
    {
        // Looked up again every frame because the tagged object is destroyed and respawned at each
        // turn end.
        Object = GameObject.FindGameObjectWithTag("Object");
        time += Time.deltaTime;
        // Stages: UI at 2 s, movement at 3 s, shake at 3.5 s. Because TurnEnd sets time to 2, a
        // new turn gets the UI at once and everything else a second later.
        if (time >= 2)
        {
            UIManager.GetComponent<UIManager>().enabled = true;
        }

        if (time >= 3)
        {
            Camera.GetComponent<MoveCamera>().enabled = true;
            Player.GetComponent<MovePlayer>().enabled = true;
            Object.GetComponent<MoveObjects>().enabled = true;
        }

        if (time >= 3.5)
        {
            Camera.GetComponent<CameraShake>().enabled = true;
        }
    }

    public void TurnEnd()
    {
        time = 2;

        RepairManager.GetComponent<Repair>().doonce = true;
        RepairManager.GetComponent<Repair>().doonce2  = true;
        RepairManager.GetComponent<Repair>().doonce3  = true;       


        RepairManager.GetComponent<Repair>().part.Clear();
        RepairManager.GetComponent<Repair>().slot.Clear();       
        RepairManager.GetComponent<Repair>().mustWrite.Clear();

        UIManager.GetComponent<UIManager>().enabled = false;

        Camera.GetComponent<MoveCamera>().enabled = false;
        Camera.GetComponent<CameraShake>().enabled = false;
        Camera.GetComponent<MoveCamera>().doonce = true;
        Camera.GetComponent<MoveCamera>().doTravel = true;

        Player.GetComponent<MovePlayer>().enabled = false;
        Player.GetComponent<MovePlayer>().doBack = false;
        Player.GetComponent<MovePlayer>().doonce = true;
        
        Object.GetComponent<MoveObjects>().enabled = false;
    }
}
