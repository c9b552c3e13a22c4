/*
 * Jitters the camera around a point read from endMarker while shakeDuration is positive, and
 * counts it down each frame; Repair starts each shake by setting shakeDuration.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
  
    public Transform camTransform;
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1f;
    public bool CanShake = true;
 
	public Transform endMarker;
	Vector3 originalPos;
	public float shakeDuration;
	
	void Awake()
	{
		if (camTransform == null)
		{
			camTransform = GetComponent(typeof(Transform)) as Transform;
		}
    }

	void OnEnable()
	{
		// Captured only on enable, so if endMarker moves, the new spot is used only after the
		// component is re-enabled.
		originalPos = endMarker.transform.position;
	}

    void Update()
    {
        if (shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
    }
}
