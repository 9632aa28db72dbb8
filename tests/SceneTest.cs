/*
 * Base class for xUnit scene tests that rebuilds a small game scene in a fresh engine for every
 * test and captures Console output in a log. Helpers create named objects, triggers, audio,
 * speakers and particles. BuildPlayer wires the player, its shapeshift slots, buttons and tooltips
 * the way the game links them. Become then drives the save-and-switch path so that a test can give
 * the player any shape. Engine and Console are static and shared by all test classes, which is why
 * the assembly attribute turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the scene of a test from the game's scripts, wired as the game wires them, in a fresh engine.
/// </summary>
public abstract class SceneTest {
	/// <summary>
	/// Receives everything written to Console during the test, because the constructor redirects
	/// Console output to it.
	/// </summary>
	protected readonly StringWriter log = new StringWriter();
	protected GameObject player, particles;
	protected ShapeshiftManager shapeshifts;
	protected GameObject[] slots, poses, bubbles, shapeButtons, removeButtons, tooltips;
	protected AudioSource speechAudio, particleAudio;

	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts from Engine.Reset with its
	/// own log.
	/// </summary>
	protected SceneTest() {
		Engine.Reset();
		Console.SetOut(log);
	}

	/// <summary>
	/// A null parent leaves the object at the root. The position is set after parenting, so it is a
	/// world position.
	/// </summary>
	protected static GameObject Make(string name, Vector3 position = default, GameObject parent = null) {
		var go = new GameObject(name);
		go.transform.parent = parent?.transform;
		go.transform.position = position;
		return go;
	}

	protected static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

	/// <summary>
	/// Makes count children named name0 to name(count-1), all at the parent's position; for example
	/// Children("Slot", 3, ss) gives Slot0, Slot1 and Slot2.
	/// </summary>
	protected static GameObject[] Children(string name, int count, GameObject parent) =>
		Enumerable.Range(0, count).Select(i => Make(name + i, parent.transform.position, parent)).ToArray();

	/// <summary>
	/// The trigger is a cube of side size centred on the object; size 2 at (5,0,5) covers x and z
	/// from 4 to 6.
	/// </summary>
	protected static GameObject Trigger(string name, Vector3 position, float size = 1) {
		GameObject go = Make(name, position);
		BoxCollider box = Add<BoxCollider>(go);
		box.isTrigger = true;
		box.size = Vector3.one * size;
		return go;
	}

	/// <summary>
	/// The clip is named after the object, and tests count plays on the returned AudioSource
	/// through oneShotCount.
	/// </summary>
	protected static AudioSource Audio(string name) {
		GameObject go = Make(name);
		Add<SpeechAudio>(go).aClip = new AudioClip { name = name };
		return Add<AudioSource>(go);
	}

	protected static SpeechBubbleController Speaker(GameObject go, int count) {
		SpeechBubbleController sbc = Add<SpeechBubbleController>(go);
		sbc.speechBubbles = Children(go.name + "Bubble", count, go);
		return sbc;
	}

	/// <summary>
	/// The renderer is added before the ParticleSystem on the same object.
	/// </summary>
	protected static ParticleSystem Particles(string name) {
		GameObject go = Make(name);
		Add<ParticleSystemRenderer>(go);
		return Add<ParticleSystem>(go);
	}

	/// <summary>
	/// The player tagged Player, with 'Shapeshifts' (a base slot holding the four poses and two save
	/// slots), the shape and remove buttons, the tooltips, the particles prefab and the audio objects.
	/// </summary>
	protected void BuildPlayer() {
		speechAudio = Audio("SpeechAudio");
		particleAudio = Audio("ParticleAudio");
		particles = Particles("Particles").gameObject;
		// The ParticleController goes on the particles object before it is registered with
		// Engine.Prefab.
		Add<ParticleController>(particles).destroyTimer = 1;
		Engine.Prefab(particles);

		player = Make("Player");
		player.tag = "Player";
		Add<Rigidbody>(player);
		Add<BoxCollider>(player);
		PlayerMovement movement = Add<PlayerMovement>(player);
		movement.lookAheadTransform = Make("LookAhead").transform;
		movement.lookAheadDistance = 2;
		GameObject ss = Make("Shapeshifts", default, player);
		// Slots 1 and 2 start empty, and the four poses all sit under Slot0.
		slots = Children("Slot", 3, ss);
		poses = Children("Pose", 4, slots[0]);
		PlayerAnimation animation = Add<PlayerAnimation>(player);
		animation.pMovement = movement;
		animation.poses = poses;
		// One Animator is added to each pose, in the same order as poses.
		animation.animators = poses.Select(Add<Animator>).ToArray();

		shapeshifts = Add<ShapeshiftManager>(ss);
		shapeshifts.shapeshifts = slots;
		shapeshifts.shapeshiftParticles = particles;
		GameObject speech = Make("Speech", default, player);
		// Nine speech bubbles are created under Speech, and bubbles keeps them so tests can check
		// which one is shown.
		shapeshifts.sbc = Speaker(speech, 9);
		bubbles = shapeshifts.sbc.speechBubbles;
		shapeButtons = new[] { Make("ShapeButton1"), Make("ShapeButton2") };
		foreach (GameObject button in shapeButtons) {
			Add<ShapeButtonHelper>(button);
			// Each shape button gets 14 thumbnails, and Thumbnail expects exactly one of them to
			// be active.
			Add<ShapeThumbnailManager>(button).thumbnails = Children("Thumbnail", 14, button);
		}
		shapeshifts.shapeshiftButton = shapeButtons;
		shapeshifts.removeShapeshiftButtons = removeButtons = new[] { Make("RemoveButton1"), Make("RemoveButton2") };
		ActiveShapeShiftTooltipManager tooltipManager = Add<ActiveShapeShiftTooltipManager>(Make("Tooltips"));
		tooltipManager.sm = shapeshifts;
		tooltipManager.activeTooltips = tooltips = Children("Tooltip", 2, tooltipManager.gameObject);
		// The scene is stepped ten times before any test acts on it.
		Engine.Step(10);
	}

	/// <summary>
	/// The object is named after the enum value, for example Shape.Drill gives "Drill".
	/// </summary>
	protected static ShapeshiftableManager Thing(Shape shape, Vector3 position) {
		GameObject go = Make(shape.ToString(), position);
		Add<BoxCollider>(go);
		ShapeshiftableManager thing = Add<ShapeshiftableManager>(go);
		thing.shape = shape;
		thing.mainSLC = Add<SortingLayerCalculator>(go);
		return thing;
	}

	/// <summary>
	/// slot counts from 1, so Thumbnail(1) reads shapeButtons[0]. Single throws unless exactly one
	/// thumbnail is active.
	/// </summary>
	protected GameObject Thumbnail(int slot) => shapeButtons[slot - 1].GetComponent<ShapeThumbnailManager>().thumbnails.Single(t => t.activeSelf);

	/// <summary>
	/// Saves a new thing of that shape, as its save button does, and turns the player into it.
	/// </summary>
	protected ShapeshiftableManager Become(Shape shape) {
		// The thing is placed at (50,0,50), well away from the triggers the tests place within a
		// few units of the origin.
		ShapeshiftableManager thing = Thing(shape, new Vector3(50, 0, 50));
		Engine.Step();
		thing.saveButtonClick();
		Engine.Step(10);
		// Saving re-parents the thing under a slot, and the index of that slot in slots is the
		// argument passed to click.
		shapeButtons[0].GetComponent<ShapeButtonHelper>().click(Array.IndexOf(slots, thing.transform.parent.gameObject));
		Engine.Step(10);
		return thing;
	}

	/// <summary>
	/// Teleports the player to height 0 and steps two times by default, so trigger enter or exit
	/// can be processed.
	/// </summary>
	protected void MovePlayer(float x, float z, int frames = 2) {
		player.transform.position = new Vector3(x, 0, z);
		Engine.Step(frames);
	}

	/// <summary>
	/// True when only objects[index] is active. An index of -1 means none may be active, and
	/// Shown(x, 1) on four objects needs the pattern off, on, off, off.
	/// </summary>
	protected static bool Shown(GameObject[] objects, int index) => objects.Select(o => o.activeSelf).SequenceEqual(objects.Select((o, i) => i == index));
}
