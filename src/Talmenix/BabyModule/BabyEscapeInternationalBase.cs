using UnityEngine;

namespace Talmenix.BabyModule
{
	/// <summary>
	/// Turns the back key into OnEscapeClick.
	/// </summary>
	public abstract class BabyEscapeInternationalBase : MonoBehaviour
	{
		protected virtual void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				OnEscapeClick();
			}
		}

		public abstract void OnEscapeClick();

		protected abstract void OnEscape(string sceneName);
	}
}
