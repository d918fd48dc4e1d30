using UnityEngine;

namespace EvnoTra
{
	/// <summary>
	/// The character whose movement the rush cameras follow. The latest one to wake is current;
	/// movement is worked out each frame from the Horizontal and Vertical input axes.
	/// </summary>
	public class RushController : MonoBehaviour
	{
		public static RushController current;

		public Vector3 movement;

		private void Awake()
		{
			current = this;
		}

		private void Update()
		{
			movement = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
		}

		/// <summary>
		/// Plays a step sound where the current controller stands, through GameManager's AudioManager.
		/// </summary>
		public static void RushStepEventHandler(AudioClip sound)
		{
			GameManager.Instance.audioManager.PlayPositioned(sound, current.transform.position);
		}
	}
}
