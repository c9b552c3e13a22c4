/*
 * Shows the Style image with a sound at start and hides it after one second of enabled time; the
 * timer is never reset.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIManager : MonoBehaviour
{
    public Image Style;
    public float time;
    public AudioSource Shing;

    void Start()
    {
        Style.enabled = true;
        Shing.Play();

    }

    void Update()
    {
        time += Time.deltaTime;
        if(time >= 1.0)
        {
            Style.enabled = false;
        }
    }

}
