/*
 * Keeps exactly one entry of thumbnails active. The last entry serves as the empty thumbnail, both
 * at start and through setEmptyThumbnail, while updateThumbnail maps each Shape to a fixed index.
 */
using UnityEngine;

public class ShapeThumbnailManager : MonoBehaviour {
	public GameObject[] thumbnails;
	// Use this for initialization
	void Start () {
		setThumbActive (thumbnails.Length - 1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setEmptyThumbnail(){
		setThumbActive (thumbnails.Length - 1);	
	}

	void setThumbActive(int index){
		for (int i = 0; i < thumbnails.Length; i++) {
			thumbnails[i].SetActive(false);		
		}
		thumbnails [index].SetActive (true);
	}

	/// <summary>
	/// Indices 0 to 12 are fixed to these shapes, so the array must list them in this order with
	/// the empty entry last; a shape not listed here leaves the current thumbnail unchanged.
	/// </summary>
	public void updateThumbnail(Shape shape){
		switch (shape) {
		case Shape.Pine: setThumbActive (0); break;
		case Shape.AppleTree: setThumbActive (1); break;
		case Shape.PoliceMan: setThumbActive (2); break;
		case Shape.Drill: setThumbActive (3); break;
		case Shape.ChainSaw: setThumbActive (4); break;
		case Shape.Pill: setThumbActive (5); break;
		case Shape.Shovel: setThumbActive (6); break;
		case Shape.Lotto: setThumbActive (7); break;
		case Shape.Cake: setThumbActive (8); break;
		case Shape.Key: setThumbActive (9); break;
		case Shape.Swing: setThumbActive (10); break;
		case Shape.Banana: setThumbActive (11); break;
		case Shape.Flower: setThumbActive (12); break;
		default: break;
		}
	}
}
