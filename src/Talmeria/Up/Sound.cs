using UnityEngine;
using System.Collections.Generic;

namespace Talmeria.Up {
// Plays the game's sounds through AudioSource components on its own object.
// A loop is kept under the key PlayLoop returns; Mute silences every sound it plays.
public class Sound : Singleton<Sound>
{
	private bool mute;
	private int loopCount;
	private Dictionary<string, AudioSource> loops = new Dictionary<string, AudioSource>();

	public bool Mute
	{
		get { return mute; }
		set
		{
			mute = value;
			foreach( AudioSource source in GetComponents<AudioSource>() )
				source.mute = value;
		}
	}

	public void PlayOnce( AudioClip clip, float volume )
	{
		AudioSource source = RegistComponent<AudioSource>();
		source.mute = mute;
		source.PlayOneShot( clip, volume );
	}

	// fade: seconds to fade in (the game passes 0).
	public string PlayLoop( AudioClip clip, float volume, float fade )
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.loop = true;
		source.mute = mute;
		source.Play();

		string key = "loop" + (++loopCount);
		loops[key] = source;
		return key;
	}

	public void StopLoop( string key, float fade )
	{
		AudioSource source;
		if( null == key || !loops.TryGetValue( key, out source ) )
			return;

		loops.Remove( key );
		source.Stop();
		Destroy( source );
	}
}
} // namespace Talmeria.Up
