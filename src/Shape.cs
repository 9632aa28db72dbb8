/// <summary>
/// Shapes a copyable object can report; Default marks the player's own base form.
/// </summary>
public enum Shape {
	Default,
	Pine,
	AppleTree,
	PoliceMan,
	Drill,
	ChainSaw,
	Pill,
	Shovel,
	Lotto,
	Cake,
	Key,
	Swing,
	Banana,
	Flower
}


public enum Direction {
	Front,
	Back,
	SideLeft,
	SideRight,
}
