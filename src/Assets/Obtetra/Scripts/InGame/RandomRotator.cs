/*
 * Spins the object about rotationAxis by a fixed angle each frame, picked once at start between
 * minRotation and maxRotation degrees.
 */
using UnityEngine;

public class RandomRotator : MonoBehaviour {
	
    protected float currentRotationSpeed;

    public float minRotation = -4f;
    public float maxRotation = 4f;
    public Vector3 rotationAxis = Vector3.forward;

	void Start () 
    {
        currentRotationSpeed = Random.Range(minRotation, maxRotation);
	}
	
	void Update () 
    {
        transform.localRotation *= Quaternion.AngleAxis(currentRotationSpeed, rotationAxis);
	}
}
