/*
 * Passes a step sound clip to the static RushController.RushStepEventHandler.
 */
using EvnoTra;
using UnityEngine;

namespace EvnoTra
{
	public class RushStepEvent : MonoBehaviour
	{
		public void PlayStepSound(AudioClip sound)
		{
			RushController.RushStepEventHandler(sound);
		}
	}
}
