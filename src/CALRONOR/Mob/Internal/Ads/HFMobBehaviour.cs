using System;
using System.Collections;

namespace CALRONOR.Mob.Internal.Ads
{
	#region usings

	using UnityEngine;

	#endregion

	/// <summary>
	/// The module's one MonoBehaviour for coroutines, made on first use and kept across scenes.
	/// </summary>
	public class HFMobBehaviour : MonoBehaviour
	{
		private static HFMobBehaviour _instance;

		public static void InvokeAfter(Action action, WaitForSeconds wait)
		{
			if (_instance == null)
			{
				var gameObject = new GameObject("HFMobBehaviour");
				DontDestroyOnLoad(gameObject);
				_instance = gameObject.AddComponent<HFMobBehaviour>();
			}

			_instance.StartCoroutine(InvokeAfterRoutine(action, wait));
		}

		private static IEnumerator InvokeAfterRoutine(Action action, WaitForSeconds wait)
		{
			yield return wait;

			action();
		}
	}
}
