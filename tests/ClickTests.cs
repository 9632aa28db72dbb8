/*
 * Xunit tests of clicking, in a scene with the base class's player and a main camera carrying
 * MyRayCaster. Most tests build their targets and step once before clicking through Click. Click
 * aims at an object's world position and steps one frame, because Input.Click's flag is cleared at
 * the end of that frame. The tests cover which colliders take a click, hiding buttons, saving
 * objects and the police guy into shapeshift slots, and buttons that make grandpa talk, load a
 * level or reveal an object.
 */
using UnityEngine;
using Xunit;

public class ClickTests : SceneTest {
	public ClickTests() {
		BuildPlayer();
		GameObject camera = Make("Main Camera", new Vector3(0, 0, -10));
		camera.tag = "MainCamera";
		Add<Camera>(camera);
		Add<MyRayCaster>(camera);
	}

	/// <summary>
	/// Makes a solid one-unit box on layer 10 at the given world position, even when it has a
	/// parent.
	/// </summary>
	static GameObject Clickable(string name, Vector3 position, GameObject parent = null) {
		GameObject go = Make(name, position, parent);
		go.layer = 10;
		Add<BoxCollider>(go);
		return go;
	}

	/// <summary>
	/// One frame is both enough and the most a click lasts, since the engine clears the click flag
	/// at the end of every frame.
	/// </summary>
	static void Click(GameObject go) {
		Input.Click(Camera.main.WorldToScreenPoint(go.transform.position));
		Engine.Step();
	}

	/// <summary>
	/// The proximity trigger sits two units below the button, at the parent's height, and is three
	/// wide. For a post at x 3 it spans x 1.5 to 4.5, so a one-unit player at x 3 overlaps it and
	/// one at x 0 does not.
	/// </summary>
	static GameObject SaveButton(GameObject parent) {
		GameObject button = Clickable("SaveButton", parent.transform.position + new Vector3(0, 2, 0), parent);
		BoxCollider proximity = Add<BoxCollider>(button);
		proximity.isTrigger = true;
		proximity.size = Vector3.one * 3;
		proximity.center = new Vector3(0, -2, 0);
		Add<SpriteRenderer>(button);
		Add<ButtonShower>(button);
		return button;
	}

	[Fact]
	public void ClickSendsOnClickToASolidColliderOnLayerTen() {
		// Places three targets apart: a solid box and a trigger on layer 10, and a solid box moved
		// to layer 0. The assertions expect only the solid layer-10 box to log Whopdedoo, and the
		// first two clicks to log a miss.
		Add<TEst>(Clickable("Solid", new Vector3(3, 3, 0)));
		GameObject trigger = Clickable("Trigger", new Vector3(-3, 3, 0));
		trigger.GetComponent<Collider>().isTrigger = true;
		Add<TEst>(trigger);
		GameObject other = Clickable("Other", new Vector3(0, 6, 0));
		other.layer = 0;
		Add<TEst>(other);
		Engine.Step();
		Click(trigger);
		Click(other);
		Assert.DoesNotContain("Whopdedoo", log.ToString());
		Assert.Contains("RAY MISS!", log.ToString());
		Click(GameObject.Find("Solid"));
		Assert.Contains("Whopdedoo", log.ToString());
	}

	[Fact]
	public void ClickedButtonHidesAndCanStayHidden() {
		GameObject button = SaveButton(Make("Post", new Vector3(3, 0, 0)));
		button.GetComponent<ButtonShower>().dissappearForever = true;
		Engine.Step();
		MovePlayer(3, 0);
		Assert.True(button.GetComponent<SpriteRenderer>().enabled);
		Click(button);
		Assert.False(button.GetComponent<SpriteRenderer>().enabled);
		// Leaving the trigger and coming back keeps the button hidden, because dissappearForever
		// is set.
		MovePlayer(0, 0);
		MovePlayer(3, 0);
		Assert.False(button.GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void SaveButtonSavesItsObject() {
		ShapeshiftableManager apple = Thing(Shape.AppleTree, new Vector3(3, 0, 0));
		GameObject button = SaveButton(apple.gameObject);
		Add<SaveShapeshiftButton>(button);
		Engine.Step();
		MovePlayer(3, 0);
		Click(button);
		// Ten frames let the save finish before the slot, thumbnail and remove button are checked.
		Engine.Step(10);
		Assert.Same(slots[1].transform, apple.transform.parent);
		Assert.False(apple.gameObject.activeInHierarchy);
		Assert.Equal("Thumbnail1", Thumbnail(1).name);
		Assert.True(removeButtons[0].activeSelf);
	}

	/// <summary>
	/// Makes a post with the police guy at its position, and a layer-10 button under a Sign child
	/// of the post. The Step runs their Start.
	/// </summary>
	GameObject PoliceGuy(out GameObject button) {
		GameObject post = Make("PolicePost", new Vector3(3, 0, 0));
		PoliceShapeshift police = Add<PoliceShapeshift>(post);
		police.policeGuy = Thing(Shape.PoliceMan, new Vector3(3, 0, 0)).gameObject;
		button = Clickable("PoliceButton", new Vector3(3, 2, 0), Make("Sign", new Vector3(3, 0, 0), post));
		Add<PoliceSaveShapeshiftButton>(button);
		Engine.Step();
		return police.policeGuy;
	}

	[Fact]
	public void PoliceButtonSavesThePoliceGuy() {
		GameObject guy = PoliceGuy(out GameObject button);
		Assert.False(guy.activeSelf);
		// Destroy waits for the end of the frame, and Click steps that frame, so the post is
		// already gone when the assertion runs.
		Click(button);
		Assert.True(guy.activeSelf);
		Assert.False(GameObject.Find("PolicePost"));
		Engine.Step(10);
		Assert.Same(slots[1].transform, guy.transform.parent);
		Assert.False(guy.activeInHierarchy);
		Assert.Equal("Thumbnail2", Thumbnail(1).name);
	}

	[Fact]
	public void PoliceGuyIsNotSavedWithEverySlotTaken() {
		GameObject guy = PoliceGuy(out GameObject button);
		// Two saved flowers fill slots 1 and 2, so the click finds no free slot and the guy and
		// post stay as they were.
		for (int i = 0; i < 2; i++) {
			Thing(Shape.Flower, new Vector3(i, 0, 9)).saveButtonClick();
			Engine.Step();
		}
		Click(button);
		Assert.False(guy.activeSelf);
		Assert.True(GameObject.Find("PolicePost"));
	}

	[Fact]
	public void GrandpasTalkButtonMakesHimTalk() {
		GameObject grandpa = Make("Grandpa", new Vector3(20, 0, 0));
		GrandpaStoryController story = Add<GrandpaStoryController>(grandpa);
		story.itemDrop = Make("Ticket");
		SpeechBubbleController speech = Speaker(Make("Speech", grandpa.transform.position, grandpa), 5);
		GameObject talk = Clickable("Talk", new Vector3(20, 3, 0));
		Add<GrandpaButtonClick>(talk).grandpa = grandpa;
		Engine.Step();
		Click(talk);
		Assert.True(Shown(speech.speechBubbles, 2));
	}

	[Fact]
	public void StealButtonLoadsLevelOne() {
		Add<StealButton>(Clickable("Steal", new Vector3(4, 4, 0)));
		Engine.Step();
		// The level loads at the end of the click's frame and removes every scene object, so the
		// player reads as destroyed.
		Click(GameObject.Find("Steal"));
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(player);
	}

	[Fact]
	public void RevealShowsItsObjectOnClick() {
		ActivateGameObject reveal = Add<ActivateGameObject>(Clickable("Reveal", new Vector3(-4, 4, 0)));
		reveal.gObject = Make("Safe");
		// After the first step the target is inactive; the click makes it active again.
		Engine.Step();
		Assert.False(reveal.gObject.activeSelf);
		Click(reveal.gameObject);
		Assert.True(reveal.gObject.activeSelf);
	}
}
