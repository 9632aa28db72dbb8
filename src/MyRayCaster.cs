/*
 * On each left click, casts a ray from the main camera through the mouse position against layer 10
 * only, up to 1000 units. It sends OnClick to the hit object unless the hit collider is a trigger.
 */
using UnityEngine;

public class MyRayCaster : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetMouseButtonDown (0)) {
			
			RaycastHit hitInfo;
			int layerMask = (1 << 10);
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hitInfo, 1000, layerMask)) {
				Debug.Log("RAY HIT!");

				if(!hitInfo.collider.isTrigger){
					hitInfo.collider.gameObject.SendMessage("OnClick");		
				}
				
			} else {
				Debug.Log("RAY MISS!");
			}		
		}
	}
}
