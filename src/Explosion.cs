/*
 * Plays the detonation sound for a spawned explosion effect, then removes the effect after three
 * seconds. Start reads the type that Explosive.Boom copies in, builds a grenade or rocket clip
 * path, loads it through ResourceManager and plays it on this object's AudioSource.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
	private AudioSource audioSource;
	public Explosive.ExplosiveType explosiveType = Explosive.ExplosiveType.NotDefined;
	void Start () 
	{
		audioSource = GetComponent<AudioSource>();
		PlayExplosiveSound();
		Destroy(gameObject,3);
	}
	
	protected void PlayExplosiveSound()
    {
		string type;
		// Any other type, including NotDefined, falls back to the rocket clip.
		if (explosiveType == Explosive.ExplosiveType.Grenade)
		{
			type = "grenade";
			
		}
		else
		{
			type ="rocket";
		}
		string explosion_sound_address = "audio/weapons/" + type + "_explode";
		ResourceManager.ItemResponse response = ResourceManager.instance.GetResource(explosion_sound_address);
                if (response.responseType != ResourceManager.ResponseType.Success)
                {
                    Debug.LogError(response.errMsg);
                }
                audioSource.PlaySound(response.data.GetObject() as AudioClip);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
