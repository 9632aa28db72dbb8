/*
 * Sits on an object the player can copy. A player entering its trigger sets displayUI, and
 * saveButtonClick hands the object to the ShapeshiftManager on "Shapeshifts". That manager later
 * calls SaveShapeshift to tuck it under a slot and UnsaveShapeshift to put it back in the world.
 * isNPC picks whether the mainSLCs array or the single mainSLC drives sorting.
 */
using UnityEngine;

public class ShapeshiftableManager : MonoBehaviour {
	
	public Shape shape;
	
	public string UIButtonText = "ItemName";
	public SortingLayerCalculator mainSLC;
	public bool isNPC;
	public SortingLayerCalculator[] mainSLCs;
	
	private bool displayUI;
	private bool isSaved;

	private string buttonText = "Save";
	
	public Vector3 removingOffset = new Vector3(0.0F, 0.0F, -1.0F);
	
	public Vector2 buttonOffset = new Vector2(0,0);
	public Vector2 buttonSize = new Vector2(100,50);

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SaveShapeshift(Transform shapeParent) {
		// Disabling the collider stops player triggers while it is carried; parenting at zero
		// local position makes it follow the slot.
		GetComponent<Collider>().enabled = false;
		SetMainSLCMoving(true);
		this.transform.parent = shapeParent.transform; 
		this.transform.localPosition = Vector3.zero;
		isSaved = true;
		setPlayerAnimationIsSaved(isSaved);
	}
	
	public void UnsaveShapeshift() {
		GetComponent<Collider>().enabled = true;
		if(!isNPC)
		{
			// Non-NPC objects stop per-frame sorting once placed, while NPCs keep updating.
			SetMainSLCMoving(false);
		}else{
			SetMainSLCMoving(true);
		}
		
		this.transform.parent = null;
		// removingOffset is added to the world position after detaching; the default (0,0,-1)
		// moves it one unit toward negative z.
		this.transform.position = new Vector3(
							this.transform.position.x + removingOffset.x, 
							this.transform.position.y + removingOffset.y, 
							this.transform.position.z + removingOffset.z);
		if(isNPC)
		{
			for(int i = 0; i < mainSLCs.Length; i++)
			{
				// Sorting is recomputed once here, which a non-moving calculator would not do by
				// itself in Update.
				mainSLCs[i].calculateSortingOrder();
			}
		}else{
			mainSLC.calculateSortingOrder();
		}
		isSaved = false;
		setPlayerAnimationIsSaved(isSaved);
	}
	
	private void setPlayerAnimationIsSaved(bool b) {
		// Only objects that also carry PlayerAnimation are told about the saved state.
		PlayerAnimation pa = this.gameObject.GetComponent<PlayerAnimation>();
		if(pa != null) {
			pa.setIsSaved(b);
		}
	}
	
	public void SetMainSLCMoving(bool newIsMoving)
	{
		if(isNPC)
		{
			for(int i = 0; i < mainSLCs.Length; i++)
			{
				mainSLCs[i].SetIsMoving(newIsMoving);
			}
		}else{
			mainSLC.SetIsMoving(newIsMoving);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player"){
			displayUI = true;
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(other.tag == "Player"){
			displayUI = false;
		}
	}
	void OnGUI(){
		if(displayUI && !isSaved){
			Vector3 worldpos = Camera.main.WorldToScreenPoint(transform.position);
		}
	}
	public void saveButtonClick()
	{
		GameObject.Find("Shapeshifts").GetComponent<ShapeshiftManager>().SaveNewShapeshift(gameObject);
	}
	

	public string getUIButtonText() {
		return UIButtonText;
	}
	
	public Vector3 getRemovingOffset() {
		return removingOffset;
	}
	public bool IsNPC() {
		return isNPC;
	}

	public Shape getShape() {
		return shape;
	}
	
	public bool IsSaved() {
		return isSaved;
	}
	
}
