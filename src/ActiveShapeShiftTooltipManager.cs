/*
 * Keeps one tooltip visible that matches the ShapeshiftManager's current shape, and hides all the
 * others whenever that shape changes.
 */
using UnityEngine;

public class ActiveShapeShiftTooltipManager : MonoBehaviour {

	public GameObject[] activeTooltips;
	public ShapeshiftManager sm;
	private int currentTooltip= -1;
	// Use this for initialization
	void Start () {

		enableTooltip (-1);
	
	}

	void enableTooltip(int i){
		Debug.Log ("currentshape: " + sm.currentShape + "Enabling tooltip " + i);
		foreach (GameObject g in activeTooltips) {
			g.SetActive(false);
		}
		if (i >= 0 && i < activeTooltips.Length)
			activeTooltips [i].SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
		// currentTooltip trails currentShape by one, so shape 0 maps to index -1, which leaves
		// every tooltip hidden.
		if (sm.currentShape != currentTooltip+1) {
			currentTooltip = sm.currentShape-1;
			enableTooltip (currentTooltip);
		}

	
	}
}
