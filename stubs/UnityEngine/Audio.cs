/*
 * Stand-in for the Unity engine's sound device (not the engine itself): an AudioSource prints
 * each clip it plays, with its volume, instead of playing it.
 */
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("sound: " + clip?.name + " at volume " + volume + (loop ? ", looping" : ""));
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Console.WriteLine("sound: " + clip?.name + " at volume " + volume * volumeScale);
		}
	}
}
