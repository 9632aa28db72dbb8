using UnityEngine;

public class ShapeButtonHelper : MonoBehaviour {
	
	private ShapeshiftManager sm;
	// Use this for initialization
	void Start () {
		sm = GameObject.FindWithTag ("Player").GetComponentInChildren<ShapeshiftManager> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only shapes already saved in slot i can be selected; other clicks do nothing.
	/// </summary>
	public void click(int i){
		if (sm.IsShapeshiftTaken (i)) {
			sm.Shapeshift(i);		
		}
	}
}
