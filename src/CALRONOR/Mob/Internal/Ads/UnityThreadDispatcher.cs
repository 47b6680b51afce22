using System;
using System.Collections.Generic;

namespace CALRONOR.Mob.Internal.Ads
{
	#region usings

	using UnityEngine;

	#endregion

	/// <summary>
	/// Runs actions queued from any thread on Unity's main thread, in the order they were queued,
	/// at the next Update.
	/// </summary>
	public class UnityThreadDispatcher : MonoBehaviour
	{
		private static UnityThreadDispatcher _instance;
		private static readonly List<Action> _queue = new List<Action>();

		/// <summary>
		/// Creates the dispatcher's GameObject, kept across scenes, the first time; call it from
		/// the main thread.
		/// </summary>
		public static void Init()
		{
			if (_instance != null) return;

			var gameObject = new GameObject("UnityThreadDispatcher");
			DontDestroyOnLoad(gameObject);
			_instance = gameObject.AddComponent<UnityThreadDispatcher>();
		}

		public static void DispatchInUnityThread(Action action)
		{
			lock (_queue)
			{
				_queue.Add(action);
			}
		}

		/// <summary>
		/// The queued actions are taken under the lock and run outside it, so an action may queue
		/// another without blocking.
		/// </summary>
		private void Update()
		{
			Action[] actions;
			lock (_queue)
			{
				if (_queue.Count == 0) return;

				actions = _queue.ToArray();
				_queue.Clear();
			}

			foreach (var action in actions)
			{
				action();
			}
		}
	}
}
