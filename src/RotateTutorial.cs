/*
 * Holds a Hand transform reference; the component defines no behaviour of its own.
 */
using UnityEngine;
public class RotateTutorial : MonoBehaviour {

    public Transform Hand;
	
	void Start () {
	}
}
