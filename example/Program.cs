/*
 * Builds one small scene in the stub engine and then plays it. The scene holds a player with three
 * shapeshift slots, four direction poses, nine speech bubbles and two shape buttons, a camera
 * whose target follows the player, an apple tree with a save button, a bank trigger with a roof,
 * and music. The Build methods fill the static fields and Show reads them, so the builds must run
 * first, and BuildCamera needs the player that BuildPlayer makes. Main resets the engine, builds,
 * and steps frames so Awake and Start run. It then walks, clicks and shapeshifts by setting input
 * and stepping, and prints the state after each step.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the host's part: builds one small scene from the game's scripts, wired as the game wires them,
/// then plays it as a player would and prints what the player would see. Art is a blank placeholder.
/// </summary>
static class Program {
	/// <summary>
	/// These are null until BuildPlayer and BuildWorld run, and Show reads every one of them.
	/// </summary>
	static GameObject player, saveButton, roof;
	static ShapeshiftManager shapeshifts;
	static AudioPlayer music;

	/// <summary>
	/// The parent is set before the position, and the stub's position setter stores the value
	/// relative to the parent, so the given position is a world position. For example, a bubble
	/// made at (0, 2, 0) under an object at (0, 2, 0) gets local position zero.
	/// </summary>
	static GameObject Make(string name, Vector3 position = default, GameObject parent = null) {
		var go = new GameObject(name);
		go.transform.parent = parent?.transform;
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// Makes count objects named name plus index, such as Slot0 to Slot2, all at the parent's
	/// position, so each has local position zero.
	/// </summary>
	static GameObject[] Children(string name, int count, GameObject parent) =>
		Enumerable.Range(0, count).Select(i => Make(name + i, parent.transform.position, parent)).ToArray();

	/// <summary>
	/// The clip is named after the object, so a played clip can be told apart by name, as CoreTests
	/// does with SpeechAudio.
	/// </summary>
	static void Audio(string name) {
		GameObject go = Make(name);
		go.AddComponent<AudioSource>();
		go.AddComponent<SpeechAudio>().aClip = new AudioClip { name = name };
	}

	static void BuildPlayer() {
		Audio("SpeechAudio");
		Audio("ParticleAudio");
		GameObject particles = Make("ShapeshiftParticles");
		particles.AddComponent<ParticleSystem>();
		particles.AddComponent<ParticleSystemRenderer>();
		particles.AddComponent<ParticleController>().destroyTimer = 1;
		// Removing the particles from the scene keeps them from running as a live object. Copies
		// made by Instantiate are new GameObjects, so they join the scene and do run.
		Engine.Prefab(particles);

		player = Make("Player");
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		player.AddComponent<BoxCollider>();
		PlayerMovement movement = player.AddComponent<PlayerMovement>();
		movement.lookAheadTransform = Make("LookAhead").transform;
		movement.lookAheadDistance = 1;
		// The slots hang under the player so they move with it, and the four poses sit under the
		// first slot.
		GameObject ss = Make("Shapeshifts", default, player);
		GameObject[] slots = Children("Slot", 3, ss);
		PlayerAnimation animation = player.AddComponent<PlayerAnimation>();
		animation.pMovement = movement;
		animation.poses = Children("Pose", 4, slots[0]);
		// Gives each pose an Animator, stored in the same order as the poses.
		animation.animators = animation.poses.Select(p => p.AddComponent<Animator>()).ToArray();
		foreach (GameObject pose in animation.poses)
			pose.AddComponent<SpriteRenderer>();

		shapeshifts = ss.AddComponent<ShapeshiftManager>();
		shapeshifts.shapeshifts = slots;
		shapeshifts.shapeshiftParticles = particles;
		// The bubbles sit two units above the player and move with it. Their indices run 0 to 8,
		// so showing bubble 9 is past the end.
		GameObject speech = Make("SpeechBubbles", new Vector3(0, 2, 0), player);
		shapeshifts.sbc = speech.AddComponent<SpeechBubbleController>();
		shapeshifts.sbc.speechBubbles = Children("Bubble", 9, speech);
		// Makes two shape buttons under a new Canvas, each with 14 thumbnails.
		shapeshifts.shapeshiftButton = Children("ShapeButton", 2, Make("Canvas"));
		foreach (GameObject button in shapeshifts.shapeshiftButton) {
			button.AddComponent<ShapeButtonHelper>();
			button.AddComponent<ShapeThumbnailManager>().thumbnails = Children("Thumbnail", 14, button);
		}
		// Find searches only active scene objects by name, and the Canvas made above is the only
		// one with that name, so the remove buttons land beside the shape buttons.
		shapeshifts.removeShapeshiftButtons = Children("RemoveButton", 2, GameObject.Find("Canvas"));
	}

	static void BuildCamera() {
		GameObject camera = Make("Main Camera", new Vector3(0, 0, -10));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<MyRayCaster>();
		// The target is a child of the player, placed at the camera's own offset, so it moves with
		// the player.
		camera.AddComponent<SmoothFollowFakeCam>().target = Make("CameraTarget", new Vector3(0, 0, -10), player).transform;
	}

	static void BuildWorld() {
		GameObject tree = Make("AppleTree", new Vector3(4, 0, 0));
		tree.AddComponent<BoxCollider>();
		ShapeshiftableManager shapeshiftable = tree.AddComponent<ShapeshiftableManager>();
		shapeshiftable.shape = Shape.AppleTree;
		shapeshiftable.mainSLC = tree.AddComponent<SortingLayerCalculator>();

		saveButton = Make("SaveButton", new Vector3(4, 2, 0), tree);
		// Layer 10 is the layer the clicks in ClickTests reach; the first collider is the solid
		// box that takes the click.
		saveButton.layer = 10;
		saveButton.AddComponent<BoxCollider>();
		BoxCollider proximity = saveButton.AddComponent<BoxCollider>();
		proximity.isTrigger = true;
		// The proximity trigger is centred two units below the button, at (4, 0, 0). It spans x
		// 2.5 to 5.5, so a one-unit player box overlaps it once the player's x passes 2.
		proximity.center = new Vector3(0, -2, 0);
		proximity.size = new Vector3(3, 1, 3);
		saveButton.AddComponent<SpriteRenderer>();
		saveButton.AddComponent<ButtonShower>().dissappearForever = true;
		saveButton.AddComponent<SaveShapeshiftButton>();

		GameObject bank = Make("InBankTrigger", new Vector3(0, 0, 10));
		BoxCollider bankBox = bank.AddComponent<BoxCollider>();
		bankBox.isTrigger = true;
		// The bank box is centred at z 10 and spans z 7 to 13 and x -4 to 4.
		bankBox.size = new Vector3(8, 4, 6);
		BankTriggerScript bankTrigger = bank.AddComponent<BankTriggerScript>();
		roof = Make("Roof", new Vector3(0, 5, 10));
		roof.AddComponent<SpriteRenderer>();
		bankTrigger.roofObjects = new[] { roof };

		music = Make("Music").AddComponent<AudioPlayer>();
		music.outside = Make("OutsideMusic").AddComponent<AudioSource>();
		music.inside = Make("InsideMusic").AddComponent<AudioSource>();
		music.bankTrigger = bankTrigger;
	}

	static void Walk(float h, float v, float seconds) {
		Input.SetAxis("Horizontal", h);
		Input.SetAxis("Vertical", v);
		// The cast truncates, so 0.6 s gives about 30 frames of 0.02 s.
		Engine.Step((int)(seconds / Engine.FrameTime));
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 0);
		// The 25 idle frames (0.5 s) let the player stop and let triggers and timers settle before
		// Show runs.
		Engine.Step(25);
	}

	static void Show(string step) {
		// The save button counts as shown only when its renderer is enabled and it is active in
		// the hierarchy, which fails once its tree is saved away. Music checks inside before
		// outside.
		Console.WriteLine("> " + step + ": player at " + player.transform.position + " as " + shapeshifts.getCurrentShape()
			+ "; save button " + (saveButton.GetComponent<SpriteRenderer>().enabled && saveButton.activeInHierarchy ? "shown" : "hidden")
			+ "; roof " + (roof.activeSelf ? "shown" : "hidden")
			+ "; music " + (music.inside.isPlaying ? "inside" : music.outside.isPlaying ? "outside" : "off"));
	}

	static void Main() {
		// Reset empties the scene, timers, input and level state from any earlier run before
		// anything is built.
		Engine.Reset();
		BuildPlayer();
		BuildCamera();
		BuildWorld();
		// Ten frames let every script's Awake and Start run before the first printout.
		Engine.Step(10);
		Show("start");
		Walk(1, 0, 0.6f);
		Show("walked to the apple tree");
		// The click flag lasts one frame, so the following Step must come next for the ray caster
		// to see it; ten frames let the save finish.
		Input.Click(Camera.main.WorldToScreenPoint(saveButton.transform.position));
		Engine.Step(10);
		Show("clicked its save button");
		// Slot 1 is the one the first saved shape fills.
		shapeshifts.shapeshiftButton[0].GetComponent<ShapeButtonHelper>().click(1);
		Engine.Step(10);
		Show("shapeshifted");
		Walk(0, 1, 2.5f);
		Show("walked into the bank");
		Walk(0, -1, 2f);
		Show("walked out of the bank");
	}
}
