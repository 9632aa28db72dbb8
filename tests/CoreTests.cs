/*
 * Xunit tests of the game's scripts in the stub engine: movement, direction poses, cameras,
 * shapeshift slots, speech bubbles, sort order, particles, level start and level loading. Each
 * test builds what it needs with the base class's helpers, sets input axes or calls script
 * methods, and advances time with Engine.Step, where each frame is 0.02 s. The expected numbers
 * follow from that frame length, so 50 frames make one second.
 */
using UnityEngine;
using Xunit;

public class CoreTests : SceneTest {
	[Fact]
	public void WalkingMovesByTheAxesAtSpeed() {
		BuildPlayer();
		Input.SetAxis("Horizontal", 1);
		// 50 frames are 1 s, so the player covers 6 units at full speed and the look-ahead point
		// sits 2 units further on.
		Engine.Step(50);
		Assert.Equal(6, player.transform.position.x, 3);
		Assert.Equal(8, player.GetComponent<PlayerMovement>().lookAheadTransform.position.x, 3);

		// With the axis still held, the next second as a pine covers only 3 units.
		Become(Shape.Pine);
		float x = player.transform.position.x;
		Engine.Step(50);
		Assert.Equal(x + 3, player.transform.position.x, 3);

		// An NPC moves by its own npcV rather than the input axes. Here -1 takes it 6 units along
		// -z in a second, facing front.
		GameObject npc = Make("Npc");
		Add<Rigidbody>(npc);
		PlayerMovement movement = Add<PlayerMovement>(npc);
		movement.isNPC = true;
		movement.npcV = -1;
		Engine.Step(50);
		Assert.Equal(-6, npc.transform.position.z, 3);
		Assert.Equal(Direction.Front, movement.GetMovDirection());
	}

	[Fact]
	public void PlayerAnimationShowsThePoseOfTheDirection() {
		BuildPlayer();
		// Pose 0 shows before any input. Up shows pose 1, left pose 2 and right pose 3, and
		// releasing the axes keeps the last pose with IsWalking off.
		Assert.True(Shown(poses, 0));
		Input.SetAxis("Vertical", 1);
		Engine.Step();
		Assert.True(Shown(poses, 1));
		Assert.True(poses[1].GetComponent<Animator>().GetBool("IsWalking"));
		Input.SetAxis("Vertical", 0);
		Input.SetAxis("Horizontal", -1);
		Engine.Step();
		Assert.True(Shown(poses, 2));
		Input.SetAxis("Horizontal", 1);
		Engine.Step();
		Assert.True(Shown(poses, 3));
		Input.SetAxis("Horizontal", 0);
		Engine.Step();
		Assert.True(Shown(poses, 3));
		Assert.False(poses[3].GetComponent<Animator>().GetBool("IsWalking"));
	}

	[Fact]
	public void NpcAnimationWaitsUntilSaved() {
		GameObject npc = Make("Npc");
		Add<Rigidbody>(npc);
		PlayerMovement movement = Add<PlayerMovement>(npc);
		movement.isNPC = true;
		movement.npcH = 1;
		PlayerAnimation animation = Add<PlayerAnimation>(npc);
		animation.isNPC = true;
		animation.pMovement = movement;
		animation.poses = Children("Pose", 4, npc);
		// Until setIsSaved(true) the NPC keeps pose 0, though npcH is 1. Afterwards it shows pose
		// 3, the same pose the player uses when moving right.
		Engine.Step();
		Assert.True(Shown(animation.poses, 0));
		animation.setIsSaved(true);
		Engine.Step();
		Assert.True(Shown(animation.poses, 3));
	}

	[Fact]
	public void CamerasFollowAndFaceThePlayer() {
		GameObject target = Make("Target", new Vector3(10, 5, 0));
		target.transform.rotation = Quaternion.LookRotation(new Vector3(0, -1, 1));
		GameObject fake = Make("FakeCam");
		Add<SmoothFollowFakeCam>(fake).target = target.transform;
		// The fake camera starts at the origin, about 11.2 units from the target at (10, 5, 0).
		// Five frames bring it within 10 units, and 50 more within 0.01, with its forward matching
		// the target's.
		Engine.Step(5);
		float distance = Vector3.Distance(fake.transform.position, target.transform.position);
		Assert.InRange(distance, 1, 10);
		Engine.Step(50);
		Assert.True(Vector3.Distance(fake.transform.position, target.transform.position) < 0.01f);
		Assert.True(Vector3.Distance(fake.transform.forward, target.transform.forward) < 1e-4f);

		GameObject camera = Make("Camera", new Vector3(0, 10, -10));
		Add<CameraLookAtPlayer>(camera).playerTransform = target.transform;
		// One frame is enough for CameraLookAtPlayer to face its target.
		Engine.Step();
		Vector3 toTarget = (target.transform.position - camera.transform.position).normalized;
		Assert.True(Vector3.Distance(camera.transform.forward, toTarget) < 1e-4f);
	}

	[Fact]
	public void SavedShapeGoesIntoTheFirstFreeSlotAndTheButtonsTurnThePlayer() {
		BuildPlayer();
		ShapeshiftableManager pine = Thing(Shape.Pine, new Vector3(3, 0, 0));
		Engine.Step();
		// The first saved shape goes to slot 1 and is deactivated. Thumbnail(1) then reads
		// Thumbnail0, and only the first remove button is shown.
		pine.saveButtonClick();
		Engine.Step(10);
		Assert.Same(slots[1].transform, pine.transform.parent);
		Assert.False(pine.gameObject.activeInHierarchy);
		Assert.Equal("Thumbnail0", Thumbnail(1).name);
		Assert.True(removeButtons[0].activeSelf);
		Assert.False(removeButtons[1].activeSelf);

		ShapeButtonHelper button = shapeButtons[0].GetComponent<ShapeButtonHelper>();
		// click(1) with slot 1 taken turns the player into the pine and shows that slot. The same
		// click again turns it back to Default and shows slot 0.
		button.click(1);
		Engine.Step(10);
		Assert.Equal(Shape.Pine, shapeshifts.getCurrentShape());
		Assert.True(Shown(slots, 1));
		Assert.True(Shown(tooltips, 0));

		button.click(1);
		Engine.Step(10);
		Assert.Equal(Shape.Default, shapeshifts.getCurrentShape());
		Assert.True(Shown(slots, 0));
		Assert.True(Shown(tooltips, -1));
	}

	[Fact]
	public void RemovingAShapeLetsTheObjectGo() {
		BuildPlayer();
		ShapeshiftableManager pine = Thing(Shape.Pine, new Vector3(3, 0, 0));
		Engine.Step();
		pine.saveButtonClick();
		Engine.Step(10);
		// Removing slot 1 returns the pine to the scene, active, at z -1, with sort order 32767 +
		// 131 = 32898. Its thumbnail goes back to Thumbnail13 and the slot is free again.
		shapeshifts.RemoveShapeshift(1);
		Engine.Step(10);
		Assert.Null(pine.transform.parent);
		Assert.True(pine.gameObject.activeInHierarchy);
		Assert.Equal(-1, pine.transform.position.z, 3);
		Assert.Equal(short.MaxValue + 131, pine.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal("Thumbnail13", Thumbnail(1).name);
		Assert.False(removeButtons[0].activeSelf);
		Assert.False(shapeshifts.IsShapeshiftTaken(1));
	}

	[Fact]
	public void SpeechBubbleShowsOneAtATimeWithItsSound() {
		BuildPlayer();
		// The second bubble replaces the first, and each call plays one sound. 26 frames are 0.52
		// s, just past the second call's 0.5 s, after which no bubble shows.
		shapeshifts.sbc.showBubble(1, 1);
		shapeshifts.sbc.showBubble(2, 0.5f);
		Assert.True(Shown(bubbles, 2));
		Assert.Equal(2, speechAudio.oneShotCount);
		Assert.Equal("SpeechAudio", speechAudio.lastOneShot.name);
		Assert.InRange(speechAudio.pitch, 0.8f, 1.2f);
		Engine.Step(26);
		Assert.True(Shown(bubbles, -1));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SortingFollowsDepthAndHeight(bool treeStartsFirst) {
		// The theory runs with the tree made before and after the leaves, so the result must not
		// depend on scene order. The leaves' 32508 is the tree's 32505 plus the 3 set on the
		// leaves.
		GameObject tree = treeStartsFirst ? Make("Tree", new Vector3(0, 1, 2)) : null;
		GameObject leaves = Make("Leaves", new Vector3(0, 5, 2));
		SortingLayerCalculator child = Add<SortingLayerCalculator>(leaves);
		child.isChild = true;
		leaves.GetComponent<SpriteRenderer>().sortingOrder = 3;
		tree ??= Make("Tree", new Vector3(0, 1, 2));
		leaves.transform.parent = tree.transform;
		SortingLayerCalculator slc = Add<SortingLayerCalculator>(tree);
		slc.childSLCalculators = new[] { child };
		Engine.Step();
		Assert.Equal(32505, tree.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal(32508, leaves.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal("Default", tree.GetComponent<SpriteRenderer>().sortingLayerName);
		Assert.Equal("Game", leaves.GetComponent<SpriteRenderer>().sortingLayerName);
	}

	[Fact]
	public void ParticlesPlayWithTheirSoundAndGo() {
		BuildPlayer();
		int sounds = particleAudio.oneShotCount;
		// The copy joins the scene and runs while the prefab does not. After one frame the copy
		// plays with order 32636 on layer Game, with one more particle sound. 50 more frames
		// destroy the copy, and the prefab is still not playing.
		GameObject burst = Object.Instantiate(particles, new Vector3(0, 5, 1), Quaternion.identity);
		Engine.Step();
		ParticleSystemRenderer renderer = burst.GetComponent<ParticleSystemRenderer>();
		Assert.True(burst.GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(32636, renderer.sortingOrder);
		Assert.Equal("Game", renderer.sortingLayerName);
		Assert.Equal(sounds + 1, particleAudio.oneShotCount);
		Engine.Step(50);
		Assert.False(burst);
		Assert.False(particles.GetComponent<ParticleSystem>().isPlaying);
	}

	[Fact]
	public void LevelBeginHoldsTimeUntilTheGameStarts() {
		BuildPlayer();
		LevelBegin begin = Add<LevelBegin>(Make("Begin"));
		startbutton start = Add<startbutton>(Make("Start"));
		Input.SetAxis("Horizontal", 1);
		Engine.Step(10);
		// Until startGame the player stays at x 0, though the axis is held. After it, ten frames
		// move it 10 × 0.02 × 6 = 1.2 units.
		Assert.Equal(0, player.transform.position.x);
		begin.startGame();
		start.removeSelfT();
		Engine.Step(10);
		Assert.Equal(1.2f, player.transform.position.x, 3);
		Assert.False(begin.gameObject.activeSelf);
		Assert.False(start.gameObject.activeSelf);
	}

	[Fact]
	public void LevelLoaderLoadsOnCallAndByTime() {
		LevelLoader loader = Add<LevelLoader>(Make("Loader"));
		loader.levelToLoad = 2;
		// loadTheLevel makes level 2 load at the end of the next frame and destroys the loader.
		// The timed loader waits 0.1 s, which is five frames, so level 3 has not loaded after four
		// frames and has after six.
		loader.loadTheLevel();
		Engine.Step();
		Assert.Equal(2, Application.loadedLevel);
		Assert.False(loader);

		loader = Add<LevelLoader>(Make("Loader"));
		loader.levelToLoad = 3;
		loader.timedLoading = true;
		loader.timeToload = 0.1f;
		Engine.Step(4);
		Assert.Equal(2, Application.loadedLevel);
		Engine.Step(2);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void ShapeshiftRules() {
		BuildPlayer();
		// As a police man the player does not count as shapeshifted and still moves at full speed,
		// 6 units a second.
		ShapeshiftableManager police = Become(Shape.PoliceMan);
		Assert.False(shapeshifts.isShapeshifted());
		Input.SetAxis("Horizontal", 1);
		Engine.Step(50);
		Assert.Equal(6, player.transform.position.x, 3);
		Input.SetAxis("Horizontal", 0);

		shapeshifts.RemoveShapeshift(1);
		Engine.Step(10);
		Assert.Equal(Shape.Default, shapeshifts.getCurrentShape());
		Assert.True(slots[0].activeSelf);
		Assert.Null(police.transform.parent);

		// Slot 0 and the out-of-range 5 are left alone: slot 0 stays taken and neither call
		// throws.
		shapeshifts.RemoveShapeshift(0);
		shapeshifts.RemoveShapeshift(5);
		Assert.True(shapeshifts.IsShapeshiftTaken(0));
	}

	[Fact]
	public void FullSlotsShowBubbleEightAndABubblePastTheEndOnlyWarns() {
		BuildPlayer();
		// Two keys fill slots 1 and 2, and the third finds no free slot, so bubble 8 shows.
		for (int i = 0; i < 3; i++) {
			Thing(Shape.Key, new Vector3(i, 0, 5)).saveButtonClick();
			Engine.Step();
		}
		Assert.True(Shown(bubbles, 8));
		Assert.True(shapeshifts.areAllShapeshiftsTaken());

		// Index 9 is past the last bubble, so only a warning is logged and bubble 8 stays shown.
		shapeshifts.sbc.showBubble(9, 1);
		Assert.True(Shown(bubbles, 8));
		Assert.Contains("Warning: ShowBubble index id OUT OF ARRAY", log.ToString());
	}
}
