/*
 * Static hook that takes a PlayMaker Fsm; its body does nothing.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker
{
	public class UpdateHelper
	{
		public static void SetDirty( Fsm fsm )
		{
		}
	}
}
