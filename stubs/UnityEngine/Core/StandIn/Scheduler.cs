// Part of the Unity engine stand-in: runs MonoBehaviour coroutines for StandIn.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StandIn
{
	internal static class Scheduler
	{
		internal enum Phase { Fixed, Update, EndOfFrame }

		sealed class Timer { internal float at; }

		static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, methodName);
			running.Add(co);
			Step(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine co in running.Where(c => c.owner == (object)owner && match(c)).ToArray()) End(co);
		}

		internal static void Clear() => running.Clear();

		static void End(Coroutine co)
		{
			co.done = true;
			running.Remove(co);
		}

		// Runs the routine to its next yield and records what it waits for.
		static void Step(Coroutine co)
		{
			if (co.done) return;
			try
			{
				if (!co.routine.MoveNext())
				{
					End(co);
					foreach (Coroutine w in co.waiters) Step(w);
					return;
				}
			}
			catch (Exception e)
			{
				Host.Report(e);
				End(co);
				return;
			}
			object y = co.routine.Current;
			co.yieldFrame = Time.frameCount;
			if (y is WaitForSeconds ws) y = new Timer { at = Time.time + ws.seconds };
			else if (y is IEnumerator nested) y = Start(co.owner, nested, null);
			if (y is Coroutine child)
			{
				if (child.done) y = null;
				else child.waiters.Add(co);
			}
			co.wait = y;
		}

		internal static void Resume(Phase phase)
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done) continue;
				if (!co.owner) { End(co); continue; }
				object w = co.wait;
				bool ready = phase == Phase.Fixed ? w is WaitForFixedUpdate
					: phase == Phase.EndOfFrame ? w is WaitForEndOfFrame
					: Time.frameCount > co.yieldFrame && (w == null ? true
						: w is Timer t ? Time.time >= t.at
						: w is AsyncOperation op ? op.isDone
						: !(w is Coroutine || w is WaitForFixedUpdate || w is WaitForEndOfFrame));
				if (ready) Step(co);
			}
		}
	}
}
