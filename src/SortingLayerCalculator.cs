/*
 * Derives a sprite's draw order from its z position and switches its sorting layer by height.
 * Roots compute their order in Start, and every Update while moving, then push it to their
 * children. Each child adds its own starting order to the value it receives.
 */
using UnityEngine;

[RequireComponent (typeof (SpriteRenderer))]
public class SortingLayerCalculator : MonoBehaviour {
	public bool isMovingObject;
	public bool isChild;
	private SpriteRenderer sRend;
	
	private int startingSortingOrder;
	
	public SortingLayerCalculator[] childSLCalculators;

	public bool dontChangeLayers;

	private int sortingOrderOffset = short.MaxValue;
	private float sortingOrderMultiplier = 131;
	public float roofYOffset = 4;
	
	void Awake () {
		sRend = GetComponent<SpriteRenderer>();
		// Cached in Awake, before Start overwrites sortingOrder.
		startingSortingOrder = sRend.sortingOrder;
	}

	// Use this for initialization
	void Start () {
		calculateSortingOrder();
	}
	
	// Update is called once per frame
	void Update () {
		if(isMovingObject) {
			calculateSortingOrder();
		}
		
		if(!dontChangeLayers) {
			if(this.transform.position.y > roofYOffset)
			{
				sRend.sortingLayerName = "Game";
			}else
			{
				sRend.sortingLayerName = "Default";
			}
		}
	}
	
	public void SetIsMoving(bool newIsMoving)
	{
		isMovingObject = newIsMoving;
	}
	
	public void setChildSortingOrder(int sOrder) {
		sRend.sortingOrder = sOrder + startingSortingOrder;
	}
	
	public void calculateSortingOrder() {
		if(!isChild)
		{
			// Larger z draws earlier: with z = 2 and starting order 0, 32767 - floor(2 * 131) - 0
			// = 32505, while z = 3 gives 32374.
			sRend.sortingOrder = sortingOrderOffset - Mathf.FloorToInt(transform.position.z * sortingOrderMultiplier) - startingSortingOrder;
			for(int i = 0; i < childSLCalculators.Length; i++) {
				childSLCalculators[i].setChildSortingOrder(sRend.sortingOrder);
			}
		}
	}
}
