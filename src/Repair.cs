/*
 * Runs the typing minigame. It draws a random row of letters as long as the object's life and
 * takes the expected key only while the player is in place. After life hits on a part it snaps
 * that part into its slot and moves to the next part. When the last part is seated, it plays a
 * sound, sends the player and camera back through Reset and keeps lifting the object. TurnEnd
 * clears the lists and re-arms the doonce flags for the next object.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class Repair : MonoBehaviour
{
    public List<GameObject> part = new List<GameObject>();
    public List<GameObject> slot = new List<GameObject>();
    List<string> pattern = new List<string>();
    public List<string> mustWrite = new List<string>();
    GameObject Player;
    GameObject Camera;
    public GameObject Object;
    public GameObject HitEffect;
    public AudioSource Coup;
    public AudioSource Allright;
    public bool doonce = true;
    public bool doonce2=true;
    public bool doonce3=true;
    string input;
    int index;
    int count;
    int hitNbr;
    int life;
    int pointeur;

    void Start()
    {
        Camera = GameObject.FindGameObjectWithTag("MainCamera");
        Player = GameObject.FindGameObjectWithTag("Player");


        pattern.Add("a");
        pattern.Add("b");
        pattern.Add("c"); 
        pattern.Add("d");
        pattern.Add("e");
        pattern.Add("f");
        pattern.Add("g");
        pattern.Add("h");
        pattern.Add("i");
        pattern.Add("j");
        pattern.Add("k"); 
        pattern.Add("l");
        pattern.Add("m");
        pattern.Add("n");
        pattern.Add("o");
        pattern.Add("p");
        pattern.Add("q");
        pattern.Add("r");
        pattern.Add("s");
        pattern.Add("t");
        pattern.Add("u"); 
        pattern.Add("v");
        pattern.Add("w");
        pattern.Add("x");
        pattern.Add("y");
        pattern.Add("z");
    }

    void Update()
    {
        // Runs once per object: TurnEnd clears part and slot and sets doonce2, so the lists are
        // refilled from the newly spawned object.
        if (doonce2)
        {
            Object = GameObject.FindGameObjectWithTag("Object");
            part.AddRange(GameObject.FindGameObjectsWithTag("Part"));
            slot.AddRange(GameObject.FindGameObjectsWithTag("Slot"));
            doonce2 = false;
        }

        life = Object.GetComponent<MoveObjects>().life;

        if (doonce3 && life != 0)
        {

            // One random letter per life point. For example, life 3 might give q, f, q, since
            // letters can repeat.
            for(int i = 1; i <= life; i++)
            {
                pointeur = UnityEngine.Random.Range(0, 26);
                mustWrite.Add(pattern[pointeur]);
            }
            input = mustWrite[0];
            doonce3 = false;
        }
        count = part.Count;


        if (Player.GetComponent<MovePlayer>().CanPlay && Input.GetKeyDown(input))
        {
            Coup.Play();
            HitEffect.GetComponent<MeshRenderer>().enabled = true;
            hitNbr++;

            // Each part needs life hits; on the last hit it moves onto the slot with the same list
            // index.
            if(hitNbr == life)
            {
                part[index].transform.position = slot[index].transform.position;
                part[index].transform.rotation = slot[index].transform.rotation;
            }
            
            Camera.GetComponent<CameraShake>().shakeDuration = 0.1f;

            // At the last part, index stays put and hitNbr is left at life. The completion check
            // below calls Reset in the same frame, and Reset zeroes hitNbr.
            if (index < count - 1 && hitNbr == life)
            {
                index ++;
                hitNbr = 0;
            }

        }


        // On release the next expected letter becomes mustWrite[hitNbr]; hitNbr stays below life
        // because it resets to 0 when it reaches life. Only while a row is drawn (doonce3 false).
        if (!doonce3 && Input.GetKeyUp(input))
        {
            HitEffect.GetComponent<MeshRenderer>().enabled = false;
            input = mustWrite[hitNbr];
        }


        // Completion is judged only by the last part in the list sitting on its slot.
        if (part[count - 1].transform.position == slot[count - 1].transform.position )
        {
            if (doonce)
            {
                Allright.Play();
                Reset();
                doonce = false;
            }

            // Called every frame while complete, so the object keeps rising until MoveObjects ends
            // the turn at height 30.
            Object.GetComponent<MoveObjects>().MoveUp();
        }
    }

    /// <summary>
    /// Sends the player back and the camera home; clearing CanPlay blocks key input until the
    /// player reaches endMarker again.
    /// </summary>
    void Reset()
    {
        
        Player.GetComponent<MovePlayer>().doBack = true;
        Player.GetComponent<MovePlayer>().doonce = true;
        Player.GetComponent<MovePlayer>().CanPlay = false;

        Camera.GetComponent<MoveCamera>().doTravel = false;
        Camera.GetComponent<MoveCamera>().doonce = true;

        hitNbr = 0;
        index = 0;
    }

}
