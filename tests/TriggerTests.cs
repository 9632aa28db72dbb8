/*
 * xUnit tests that each build the player scene, add one kind of trigger or reacting object, and
 * then drive it with MovePlayer teleports, input axes and Become. They assert on colliders,
 * renderers, active objects, shown speech bubbles, particle playback and sound counts after exact
 * numbers of engine steps. Runner, ProximityButton and Bank are shared builders, and Shown from
 * the base class checks bubble state. Where a rule depends on shape, the test first visits with
 * the wrong shape, moves out to the origin, and visits again after Become. Moving out matters
 * because a new enter is needed for the trigger to react a second time.
 */
using UnityEngine;
using Xunit;

public class TriggerTests : SceneTest {
	/// <summary>
	/// Runs after the base constructor has reset the engine, so each test gets a newly built
	/// player.
	/// </summary>
	public TriggerTests() {
		BuildPlayer();
	}

	/// <summary>
	/// Adds a solid BoxCollider and a trigger BoxCollider that is 3 wide and shifted down 2. Built
	/// at (5,2,0), the trigger is centred on (5,0,0) and spans x 3.5 to 6.5, so the player at the
	/// origin or at x=10 stays outside it.
	/// </summary>
	static GameObject ProximityButton(Vector3 position) {
		GameObject button = Make("Button", position);
		Add<SpriteRenderer>(button);
		Add<BoxCollider>(button);
		BoxCollider proximity = Add<BoxCollider>(button);
		proximity.isTrigger = true;
		proximity.size = Vector3.one * 3;
		proximity.center = new Vector3(0, -2, 0);
		Add<ButtonShower>(button);
		return button;
	}

	static bool Visible(GameObject button) => button.GetComponent<SpriteRenderer>().enabled && button.GetComponent<Collider>().enabled;

	/// <summary>
	/// Holding Horizontal at 1 for 30 steps walks the player from the origin into the proximity
	/// trigger. Teleporting to x=10 then takes the player out again.
	/// </summary>
	[Fact]
	public void ProximityButtonShowsWhileThePlayerIsNear() {
		GameObject button = ProximityButton(new Vector3(5, 2, 0));
		Engine.Step();
		Assert.False(Visible(button));
		Input.SetAxis("Horizontal", 1);
		Engine.Step(30);
		Assert.True(Visible(button));
		MovePlayer(10, 0);
		Assert.False(Visible(button));
	}

	/// <summary>
	/// The walls are placed at z 20 and 30, out of the player's reach. A reversed wall starts with
	/// its collider off and turns it on for the required shape, which is the opposite of the normal
	/// wall.
	/// </summary>
	[Fact]
	public void InvisibleWallOpensForItsShape() {
		GameObject wall = Make("Wall", new Vector3(0, 0, 20));
		Add<BoxCollider>(wall);
		Add<InvisibleWall>(wall).requiredShape = Shape.Swing;
		GameObject reversed = Make("Reversed", new Vector3(0, 0, 30));
		Add<BoxCollider>(reversed);
		InvisibleWall reversedWall = Add<InvisibleWall>(reversed);
		reversedWall.requiredShape = Shape.Swing;
		reversedWall.reversed = true;
		Engine.Step();
		Assert.True(wall.GetComponent<Collider>().enabled);
		Assert.False(reversed.GetComponent<Collider>().enabled);
		Become(Shape.Swing);
		Assert.False(wall.GetComponent<Collider>().enabled);
		Assert.True(reversed.GetComponent<Collider>().enabled);
	}

	/// <summary>
	/// The trigger spans 4 to 6 on x and z. sounds is read after Become so that sounds played
	/// during the switch are not counted. The cake appears eight steps after the dust starts. A
	/// second visit after leaving adds no sound, so the patch acts only once.
	/// </summary>
	[Fact]
	public void DirtPatchGivesTheCakeOnceForTheShovel() {
		GameObject patch = Trigger("DirtPatch", new Vector3(5, 0, 5), 2);
		DirtPatchControlelr dirt = Add<DirtPatchControlelr>(patch);
		dirt.requiredShape = Shape.Shovel;
		dirt.dirtPatch = Make("Dirt");
		dirt.cake = Make("Cake");
		dirt.hint = Make("Hint");
		dirt.ps = new[] { Particles("Dust") };
		Engine.Step();
		MovePlayer(5, 5);
		Assert.False(dirt.ps[0].isPlaying);
		MovePlayer(0, 0);
		Become(Shape.Shovel);
		int sounds = particleAudio.oneShotCount;
		MovePlayer(5, 5);
		Assert.True(dirt.ps[0].isPlaying);
		Assert.Equal(sounds + 1, particleAudio.oneShotCount);
		Assert.False(dirt.hint.activeSelf);
		Assert.False(dirt.cake.activeSelf);
		Engine.Step(8);
		Assert.True(dirt.cake.activeSelf);
		Assert.False(dirt.dirtPatch.activeSelf);
		MovePlayer(0, 0);
		MovePlayer(5, 5);
		Assert.Equal(sounds + 1, particleAudio.oneShotCount);
	}

	/// <summary>
	/// A 2-wide trigger at (5,5) with a Rigidbody, an Animator and a speaker child that holds
	/// bubbleCount bubbles.
	/// </summary>
	GameObject Runner(string name, int bubbleCount) {
		GameObject go = Trigger(name, new Vector3(5, 0, 5), 2);
		Add<Rigidbody>(go);
		Add<Animator>(go);
		Speaker(Make(name + "Speech", go.transform.position, go), bubbleCount);
		return go;
	}

	/// <summary>
	/// Talk shows bubble 0, and a visit in the wrong shape drops nothing. As the Lotto shape the
	/// visit shows bubble 2. Fifty steps later the gardener runs, drops the shears, frees its
	/// y-axis constraint only and turns its collider into a trigger. With destroyTime 1 it is gone
	/// after fifty more steps.
	/// </summary>
	[Fact]
	public void GardenerRunsFromTheLottoTicket() {
		GameObject go = Runner("Gardener", 3);
		GardenerAnimation gardener = Add<GardenerAnimation>(go);
		gardener.itemDrop = Make("Shears");
		gardener.destroyTime = 1;
		GameObject[] speech = go.GetComponentInChildren<SpeechBubbleController>().speechBubbles;
		Engine.Step();
		gardener.Talk();
		Assert.True(Shown(speech, 0));
		MovePlayer(5, 5);
		Assert.False(gardener.itemDrop.activeSelf);
		MovePlayer(0, 0);
		Become(Shape.Lotto);
		MovePlayer(5, 5);
		Assert.True(Shown(speech, 2));
		Engine.Step(50);
		Assert.True(go.GetComponent<Animator>().GetBool("runAway"));
		Assert.True(gardener.itemDrop.activeSelf);
		Assert.Equal(RigidbodyConstraints.FreezePositionY, go.GetComponent<Rigidbody>().constraints);
		Assert.True(go.GetComponent<Collider>().isTrigger);
		Engine.Step(50);
		Assert.False(go.activeSelf);
	}

	/// <summary>
	/// Talk shows bubble 2 of five. In the Pill shape the visit shows bubble 4 and hides the talk
	/// button. After 150 steps bubble 3 shows, the sparkles play and one particle sound is counted.
	/// The ticket appears eight steps later.
	/// </summary>
	[Fact]
	public void GrandpaTellsHisStoryToThePill() {
		GameObject go = Runner("Grandpa", 5);
		GrandpaStoryController grandpa = Add<GrandpaStoryController>(go);
		grandpa.itemDrop = Make("Ticket");
		grandpa.ps = Particles("Sparkles");
		grandpa.talkButton = Make("TalkButton");
		GameObject[] speech = go.GetComponentInChildren<SpeechBubbleController>().speechBubbles;
		Engine.Step();
		grandpa.Talk();
		Assert.True(Shown(speech, 2));
		Become(Shape.Pill);
		int sounds = particleAudio.oneShotCount;
		MovePlayer(5, 5);
		Assert.True(Shown(speech, 4));
		Assert.False(grandpa.talkButton.activeSelf);
		Engine.Step(150);
		Assert.True(Shown(speech, 3));
		Assert.True(grandpa.ps.isPlaying);
		Assert.Equal(sounds + 1, particleAudio.oneShotCount);
		Assert.False(grandpa.itemDrop.activeSelf);
		Engine.Step(8);
		Assert.True(grandpa.itemDrop.activeSelf);
	}

	/// <summary>
	/// The only steps before the player enters are the ones inside Become. The crumbs have not
	/// started after Step(142) and are playing after the next Engine.Step(). Seven steps after that
	/// the barrier is hidden, bubble 2 shows and the policeman runs with a trigger collider.
	/// </summary>
	[Fact]
	public void PolicemanRunsAfterTheCake() {
		GameObject go = Runner("Policeman", 3);
		PoliceCakeController police = Add<PoliceCakeController>(go);
		police.itemRemove = Make("Barrier");
		police.ps = Particles("Crumbs");
		police.destroyTime = 1;
		GameObject[] speech = go.GetComponentInChildren<SpeechBubbleController>().speechBubbles;
		Become(Shape.Cake);
		MovePlayer(5, 5);
		Assert.True(Shown(speech, 1));
		Engine.Step(142);
		Assert.False(police.ps.isPlaying);
		Engine.Step();
		Assert.True(police.ps.isPlaying);
		Assert.True(police.itemRemove.activeSelf);
		Engine.Step(7);
		Assert.True(Shown(speech, 2));
		Assert.False(police.itemRemove.activeSelf);
		Assert.True(go.GetComponent<Animator>().GetBool("runAway"));
		Assert.True(go.GetComponent<Collider>().isTrigger);
		Engine.Step(50);
		Assert.False(go.activeSelf);
	}

	/// <summary>
	/// The rock tests requiredShape with a single shape, and the hedge tests the multiple flag with
	/// requiredShapes. Twenty steps in each trigger in the starting shape clear neither, but Drill
	/// appears in both rules, so one Drill visit to each clears both.
	/// </summary>
	[Fact]
	public void MiniObjectsAreClearedByTheirShapes() {
		GameObject rock = Trigger("Rock", new Vector3(5, 0, 5), 2);
		MiniGameObjectDestroyer single = Add<MiniGameObjectDestroyer>(rock);
		single.requiredShape = Shape.Drill;
		single.ps = new[] { Particles("Rubble") };
		GameObject hedge = Trigger("Hedge", new Vector3(-5, 0, 5), 2);
		MiniGameObjectDestroyer multiple = Add<MiniGameObjectDestroyer>(hedge);
		multiple.multiple = true;
		multiple.requiredShapes = new[] { Shape.ChainSaw, Shape.Drill };
		Engine.Step();
		MovePlayer(5, 5, 20);
		MovePlayer(-5, 5, 20);
		Assert.True(rock.activeSelf && hedge.activeSelf);
		Become(Shape.Drill);
		MovePlayer(5, 5, 10);
		MovePlayer(-5, 5, 10);
		Assert.True(single.ps[0].isPlaying);
		Assert.False(rock.activeSelf || hedge.activeSelf);
	}

	/// <summary>
	/// The enter trigger shows bubble 1 once. The stay trigger picks at random from a list with one
	/// id, so it always shows 3. While the player stays, no speech clip plays in the next 95 steps
	/// and one does within 10 more.
	/// </summary>
	[Fact]
	public void SpeechTriggerSpeaksOnEnteringOrStaying() {
		SpeechBubbleController speaker = Speaker(Make("Speaker"), 4);
		GameObject enter = Trigger("Enter", new Vector3(5, 0, 5), 2);
		SpeechBubbleTrigger onEnter = Add<SpeechBubbleTrigger>(enter);
		onEnter.speaker = speaker.gameObject;
		onEnter.speechBubbleId = 1;
		onEnter.duration = 1;
		GameObject stay = Trigger("Stay", new Vector3(-5, 0, 5), 2);
		SpeechBubbleTrigger onStay = Add<SpeechBubbleTrigger>(stay);
		onStay.speaker = speaker.gameObject;
		onStay.onTriggerStay = true;
		onStay.randomBubble = true;
		onStay.speechBubbleIds = new[] { 3 };
		onStay.duration = 0.5f;
		Engine.Step();
		MovePlayer(5, 5);
		Assert.True(Shown(speaker.speechBubbles, 1));
		MovePlayer(-5, 5);
		Assert.True(Shown(speaker.speechBubbles, 3));
		int spoken = speechAudio.oneShotCount;
		Engine.Step(95);
		Assert.Equal(spoken, speechAudio.oneShotCount);
		Engine.Step(10);
		Assert.Equal(spoken + 1, speechAudio.oneShotCount);
	}

	/// <summary>
	/// Shaped speaks only as Banana, and only once; reversed speaks only when the player is not
	/// Banana. Each sixty-step wait at the origin comes before a new visit, and the last visit to
	/// shaped shows nothing because of oneTimeOnly.
	/// </summary>
	[Fact]
	public void SpeechTriggerRules() {
		SpeechBubbleController speaker = Speaker(Make("Speaker"), 4);
		SpeechBubbleTrigger shaped = Add<SpeechBubbleTrigger>(Trigger("Shaped", new Vector3(5, 0, 5), 2));
		shaped.speaker = speaker.gameObject;
		shaped.speechBubbleId = 2;
		shaped.duration = 1;
		shaped.needSpecificShape = true;
		shaped.requiredShape = Shape.Banana;
		shaped.oneTimeOnly = true;
		SpeechBubbleTrigger reversed = Add<SpeechBubbleTrigger>(Trigger("Reversed", new Vector3(-5, 0, 5), 2));
		reversed.speaker = speaker.gameObject;
		reversed.speechBubbleId = 3;
		reversed.duration = 1;
		reversed.needSpecificShape = true;
		reversed.requiredShape = Shape.Banana;
		reversed.reversed = true;
		Engine.Step();
		MovePlayer(5, 5);
		Assert.True(Shown(speaker.speechBubbles, -1));
		MovePlayer(-5, 5);
		Assert.True(Shown(speaker.speechBubbles, 3));
		MovePlayer(0, 0, 60);
		Become(Shape.Banana);
		MovePlayer(-5, 5);
		Assert.True(Shown(speaker.speechBubbles, -1));
		MovePlayer(5, 5);
		Assert.True(Shown(speaker.speechBubbles, 2));
		MovePlayer(0, 0, 60);
		MovePlayer(5, 5);
		Assert.True(Shown(speaker.speechBubbles, -1));
	}

	/// <summary>
	/// The bubble's only link to the sign is its TextBubble tag. The sign replaces "NEWLINE" with a
	/// line break and keeps the spaces around it, so "Closed NEWLINE today" becomes "Closed \n
	/// today".
	/// </summary>
	[Fact]
	public void TextSignShowsItsMessageWhileThePlayerIsInside() {
		GameObject bubble = Make("TextBubble");
		bubble.tag = "TextBubble";
		Add<Renderer>(bubble);
		TextMesh text = Add<TextMesh>(bubble);
		Add<TextTrigger>(Trigger("Sign", new Vector3(5, 0, 5), 2)).message = "Closed NEWLINE today";
		Engine.Step();
		Assert.False(bubble.GetComponent<Renderer>().enabled);
		MovePlayer(5, 5);
		Assert.Equal("Closed \n today", text.text);
		Assert.True(bubble.GetComponent<Renderer>().enabled);
		MovePlayer(0, 0);
		Assert.False(bubble.GetComponent<Renderer>().enabled);
	}

	/// <summary>
	/// A trigger of side 8 at (0,0,10) spans z 6 to 14, so z=10 is inside and the origin is
	/// outside.
	/// </summary>
	BankTriggerScript Bank(GameObject roof) {
		BankTriggerScript bank = Add<BankTriggerScript>(Trigger("InBankTrigger", new Vector3(0, 0, 10), 8));
		bank.roofObjects = new[] { roof };
		return bank;
	}

	[Fact]
	public void BankTriggerHidesTheRoofWhileThePlayerIsInside() {
		GameObject roof = Make("Roof");
		BankTriggerScript bank = Bank(roof);
		Engine.Step();
		MovePlayer(0, 10);
		Assert.True(bank.isPlayerInBank());
		Assert.False(roof.activeSelf);
		MovePlayer(0, 0);
		Assert.False(bank.inBank);
		Assert.True(roof.activeSelf);
	}

	/// <summary>
	/// The outside source plays at start, and the two sources swap as the player enters and leaves
	/// the bank.
	/// </summary>
	[Fact]
	public void MusicFollowsThePlayerInAndOutOfTheBank() {
		AudioPlayer music = Add<AudioPlayer>(Make("Music"));
		music.outside = Add<AudioSource>(Make("Outside"));
		music.inside = Add<AudioSource>(Make("Inside"));
		music.bankTrigger = Bank(Make("Roof"));
		Engine.Step();
		Assert.True(music.outside.isPlaying && !music.inside.isPlaying);
		MovePlayer(0, 10);
		Assert.True(music.inside.isPlaying && !music.outside.isPlaying);
		MovePlayer(0, 0);
		Assert.True(music.outside.isPlaying && !music.inside.isPlaying);
	}

	/// <summary>
	/// The door is not linked to DoorAudio in this test. The open sound comes on the Engine.Step()
	/// after one move step plus 14 more, and leaving for 16 steps closes the door and plays a
	/// second sound.
	/// </summary>
	[Fact]
	public void BankDoorOpensAndSoundsLater() {
		GameObject door = Trigger("Door", new Vector3(5, 0, 5), 2);
		Animator animator = Add<Animator>(door);
		Add<BankDoorAnimator>(door);
		AudioSource doorAudio = Audio("DoorAudio");
		Engine.Step();
		MovePlayer(5, 5, 1);
		Assert.True(animator.GetBool("doorOpen"));
		Engine.Step(14);
		Assert.Equal(0, doorAudio.oneShotCount);
		Engine.Step();
		Assert.Equal(1, doorAudio.oneShotCount);
		MovePlayer(0, 0, 16);
		Assert.False(animator.GetBool("doorOpen"));
		Assert.Equal(2, doorAudio.oneShotCount);
	}

	/// <summary>
	/// The wall is at z=8 inside the bank. On its far side alpha is 0.4 at 1 unit away and 0.7 at 6
	/// units away. At z=7, on the near side, and at z=20, outside the bank, the wall stays opaque.
	/// </summary>
	[Fact]
	public void InsideWallFadesWithThePlayersDistance() {
		Bank(Make("Roof"));
		GameObject wall = Make("Wall", new Vector3(0, 0, 8));
		Add<SpriteRenderer>(wall);
		Add<InsideWallTransparency>(wall);
		Engine.Step();
		MovePlayer(0, 14);
		Assert.Equal(0.7f, wall.GetComponent<SpriteRenderer>().color.a, 3);
		MovePlayer(0, 9);
		Assert.Equal(0.4f, wall.GetComponent<SpriteRenderer>().color.a, 3);
		MovePlayer(0, 7);
		Assert.Equal(1, wall.GetComponent<SpriteRenderer>().color.a, 3);
		MovePlayer(0, 20);
		Assert.Equal(1, wall.GetComponent<SpriteRenderer>().color.a, 3);
	}

	/// <summary>
	/// playSound on an untagged foot plays nothing. Once tagged PlayerPart it plays the outside
	/// clip, and the inside clip while the player is in the bank. Setting tag on the component sets
	/// its GameObject's tag.
	/// </summary>
	[Fact]
	public void FootstepsPlayTheClipsOfWhereThePlayerIs() {
		RunningSoundManager steps = Add<RunningSoundManager>(Make("Steps"));
		AudioSource source = Add<AudioSource>(steps.gameObject);
		steps.outside = new[] { new AudioClip { name = "Grass" } };
		steps.inside = new[] { new AudioClip { name = "Marble" } };
		steps.bankTrigger = Bank(Make("Roof"));
		runSoundPlayer foot = Add<runSoundPlayer>(Make("Foot"));
		foot.rsm = steps;
		Engine.Step();
		foot.playSound();
		Assert.Equal(0, source.oneShotCount);
		foot.tag = "PlayerPart";
		foot.playSound();
		Assert.Equal("Grass", source.lastOneShot.name);
		MovePlayer(0, 10);
		foot.playSound();
		Assert.Equal("Marble", source.lastOneShot.name);
	}
}
