/// <summary>
/// Shared enums for sides, character kinds and states, cover shapes, trigger matches and AI tasks.
/// </summary>
public enum Fraction
{
	Neutral,
	Friendly,
	Foe,
	Player,
	All
}

public enum CharacterType
{
	NotDefined,
	MainHero,
	NPC,
	Player = MainHero
}

public enum CharacterStates
{
	Active,
	Inactive,
	Dead,
	Alive = Active
}

/// <summary>
/// Cast to int as the Animator's HideType, so none is 0, Horizontal 1 and Vertical 2.
/// </summary>
public enum HidingPlaceType
{
	none,
	Horizontal,
	Vertical
}

public enum ObjectTriggerType
{
	none,
	MainHero,
	Friendly,
	Foe,
	Neutral
}

public enum AIMissionsType
{
	None,
	Idle,
	MoveToTarget,
	TargetShoot,
	SearchForHide,
	HideUnHide,
	AimFromHide,
	Wait,
	NotAllowed
}
