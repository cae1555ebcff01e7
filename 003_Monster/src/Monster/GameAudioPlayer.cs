/*
 * An empty audio player type with only a parameterless constructor.
 */
using UnityEngine;

namespace Monster
{
	public class GameAudioPlayer
	{

		public GameAudioPlayer()
		{
			
		}
	}
}
