/*
 * Keeps the player's forms in slots: slot 0 is the base form, and slots 1 and up hold objects the
 * player has saved. Saving, switching and removing each spawn particles at once and do the real
 * work in a coroutine 0.15 s later, while the taken flags and buttons change immediately. Only one
 * slot GameObject is left active when a switch finishes. The ShapeshiftableManager under each slot
 * supplies that slot's Shape and its sorting control.
 */
using UnityEngine;
using System.Collections;

public class ShapeshiftManager : MonoBehaviour {
	
	public GameObject[] shapeshifts;
	public GameObject[] shapeshiftButton;
	public GameObject[] removeShapeshiftButtons;
	/// <summary>
	/// Stays -1 until the first switch finishes, because it changes only inside
	/// ShapeshiftCoroutine; calls made during the 0.15 s delay still see the old value.
	/// </summary>
	public int currentShape = -1;
	private Shape currentShapeName;
	/// <summary>
	/// Parallel to shapeshifts; the two button arrays are indexed one lower, so slot i uses button
	/// i-1.
	/// </summary>
	private bool[] isShapeshiftTaken;
	
	public GameObject shapeshiftParticles;
	public float shapeshiftParticlesZOffset;
	public float shapeshiftParticlesYOffset = 0.0F;
	
	public SpeechBubbleController sbc;
	
	// Use this for initialization
	void Start () {
		isShapeshiftTaken = new bool[shapeshifts.Length];
		for(int i = 0; i < isShapeshiftTaken.Length; i++) {
			isShapeshiftTaken[i] = false;
		}
		for(int i = 0; i < removeShapeshiftButtons.Length; i++) {
			removeShapeshiftButtons[i].SetActive(false);
		}
		// Slot 0 starts taken so the switch below passes its check while currentShape is still -1.
		isShapeshiftTaken[0] = true;
		Shapeshift(0);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SaveNewShapeshift(GameObject shapeshiftableObject){
		// Takes the first free slot from 1 up; marking it taken right away means a second save
		// before the coroutine runs picks the next slot.
		for(int i = 1; i < shapeshifts.Length; i++) {
			if(!isShapeshiftTaken[i]) {

				Instantiate(shapeshiftParticles, 
				                          new Vector3(
					shapeshiftableObject.transform.position.x,
					shapeshiftableObject.transform.position.y + shapeshiftParticlesYOffset,
					shapeshiftableObject.transform.position.z - shapeshiftParticlesZOffset), 
				                          Quaternion.identity);
				// After the delay the object is parented under the slot, and the slot is left
				// inactive until the player switches to it.
				StartCoroutine(SaveShapeshiftCoroutine(shapeshifts[i], shapeshiftableObject, false, 0.15F));
				
				shapeshiftButton[i-1].GetComponentInChildren<ShapeThumbnailManager>().updateThumbnail(shapeshiftableObject.GetComponentInChildren<ShapeshiftableManager>().getShape());
				removeShapeshiftButtons[i-1].SetActive(true);
				
				isShapeshiftTaken[i] = true;
				return;
			}
			
			// Reached only while slot i is taken; once every slot, including 0, is taken, bubble 8
			// shows for 5 seconds.
			if(areAllShapeshiftsTaken())
			{
				sbc.showBubble(8, 5);
			}else{
				
			}
		}
	}
	
	IEnumerator SaveShapeshiftCoroutine(GameObject go, GameObject shapeshiftable, bool b, float time){
		yield return new WaitForSeconds(time);
		shapeshiftable.GetComponentInChildren<ShapeshiftableManager>().SaveShapeshift(go.transform);
		go.SetActive(b);
	}

	public void Shapeshift(int shapeNumber)
	{
		// Switching to another taken slot animates. Asking for the current form or an empty slot
		// falls back to the base form instead: with currentShape 2, Shapeshift(2) calls
		// Shapeshift(0). Already in base form, nothing happens.
		if(currentShape != shapeNumber && isShapeshiftTaken[shapeNumber]) 
		{
			Instantiate(shapeshiftParticles, 
			                          new Vector3(
				transform.position.x,
				transform.position.y + shapeshiftParticlesYOffset,
				transform.position.z - shapeshiftParticlesZOffset), 
			                          Quaternion.identity);
			
			StartCoroutine(ShapeshiftCoroutine(shapeNumber, 0.15F));
		}else if (currentShape != 0)
		{
			Shapeshift(0);
		}
	}
	
	IEnumerator ShapeshiftCoroutine(int shapeNumber, float time){
		yield return new WaitForSeconds(time);
		for(int i = 0; i < shapeshifts.Length; i++)
		{
			shapeshifts[i].SetActive(false);
		}
		
		shapeshifts[shapeNumber].SetActive(true);
		if(shapeNumber != 0) {
			currentShapeName = shapeshifts[shapeNumber].GetComponentInChildren<ShapeshiftableManager>().getShape();
			shapeshifts[shapeNumber].GetComponentInChildren<ShapeshiftableManager>().SetMainSLCMoving(true);
		}else if(shapeNumber == 0){
			// Set isMoving = false on base-character-save-spot
			if(currentShape >= 0) {
				// Stops per-frame sorting on the form being left; the guard skips the -1 value
				// from the first call in Start.
				shapeshifts[currentShape].GetComponentInChildren<ShapeshiftableManager>().SetMainSLCMoving(false);
			}
			currentShapeName = Shape.Default;
		}
		currentShape = shapeNumber;
	}
	
	public void RemoveShapeshift(int shapeNumber)
	{
		// Slot 0 and an index out of range are rejected.
		if(shapeNumber > 0 && shapeNumber < shapeshifts.Length && isShapeshiftTaken[shapeNumber])
		{
			// Reverting first keeps the player from staying in a form whose object is about to be
			// put back.
			if(currentShape == shapeNumber)
			{
				Shapeshift(0);
			}
			
			Instantiate(shapeshiftParticles,
			                          new Vector3(
				transform.position.x,
				transform.position.y + shapeshiftParticlesYOffset,
				transform.position.z - shapeshiftParticlesZOffset) 
			 				+ shapeshifts[shapeNumber].GetComponentInChildren<ShapeshiftableManager>().getRemovingOffset(), 
			 					Quaternion.identity);
			StartCoroutine(RemoveShapeshiftCoroutine(shapeNumber, 0.15F));
			
			shapeshiftButton[shapeNumber-1].GetComponentInChildren<ShapeThumbnailManager>().setEmptyThumbnail();
			removeShapeshiftButtons[shapeNumber - 1].SetActive(false);
			
			isShapeshiftTaken[shapeNumber] = false;
		}
	}
	
	IEnumerator RemoveShapeshiftCoroutine(int shapeNumber, float time) {
		yield return new WaitForSeconds(time);
		// The saved object is still a child of this inactive slot; activating the slot lets it
		// show before UnsaveShapeshift detaches it.
		shapeshifts[shapeNumber].SetActive(true);
		
		shapeshifts[shapeNumber].GetComponentInChildren<ShapeshiftableManager>().UnsaveShapeshift();
	}
	
	public bool isShapeshifted() {
		// The PoliceMan form is reported as not shapeshifted.
		if(currentShapeName == Shape.PoliceMan) return false;
		return currentShape > 0;
	}
	
	public bool areAllShapeshiftsTaken()
	{
		foreach(bool b in isShapeshiftTaken)
		{
			if(!b) return false;
		}
		
		return true;
	}
	public Shape getCurrentShape() {
		return currentShapeName;
	}

	public bool IsShapeshiftTaken(int i){
		return isShapeshiftTaken[i];
	}
}
