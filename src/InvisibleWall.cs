using UnityEngine;

public class InvisibleWall : MonoBehaviour {

	public Shape requiredShape;
	public bool reversed;
	private ShapeshiftManager sm;
	private Collider col;

	// Use this for initialization
	void Start () {
		sm =  GameObject.FindGameObjectWithTag ("Player").GetComponentInChildren <ShapeshiftManager>();
		col = GetComponent<Collider> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Collider is off in requiredShape and on otherwise; reversed swaps the two.
		if (sm.getCurrentShape () == requiredShape) {
			col.enabled = reversed;
		} else {
			col.enabled = !reversed;		
		}
	}
}
