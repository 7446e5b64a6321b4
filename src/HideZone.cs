using System.Collections;
using UnityEngine;

/// <summary>
/// Trigger around a piece of cover. A character of allowedFraction standing in it may hide there;
/// thisHZdirection is the side the cover shields from (the zone's forward). The cover's children
/// "Anchor" and "ShootAnchor" are where the character hides and where it aims from.
/// </summary>
public class HideZone : MonoBehaviour
{
	public const HidingPlaceType NoHide = HidingPlaceType.none;

	public Fraction allowedFraction = Fraction.All;
	public HidingPlaceType zoneIs = HidingPlaceType.Horizontal;
	[HideInInspector]
	public Vector3 thisHZdirection;

	Collider myCollider;

	void Awake()
	{
		myCollider = GetComponent<Collider>();
		thisHZdirection = transform.forward;
	}

	void Start()
	{
		StartCoroutine(RegisterProcess());
	}

	/// <summary>
	/// The zone list lives in MainVariables, which exists only once the game logic has initialized.
	/// </summary>
	IEnumerator RegisterProcess()
	{
		while (MainInGameLogic.GetInstance() == null || !MainInGameLogic.GetInstance().Initialized)
		{
			yield return new WaitForSeconds(0.1f);
		}
		MainInGameLogic.GetInstance().mainvariables.HideZones[gameObject] = this;
	}

	void OnTriggerEnter(Collider other)
	{
		RootCharacterController character = other.GetComponent<RootCharacterController>();
		if (character != null)
			character.OnHideZoneEnter(myCollider);
	}

	void OnTriggerExit(Collider other)
	{
		RootCharacterController character = other.GetComponent<RootCharacterController>();
		if (character != null)
			character.OnHideZoneExit(myCollider);
	}
}
