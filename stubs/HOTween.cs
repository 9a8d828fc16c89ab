// Stand-in for HOTween (tween library): a small working replacement that moves a named Vector3
// property of its target over the engine's frames and calls OnComplete when the tween ends.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
	public class TweenEvent { public object[] parms; }
}

namespace Holoville.HOTween
{
	/// <summary>
	/// Only two ease types exist here; HOTween has many more.
	/// </summary>
	public enum EaseType { Linear, EaseOutSine }

	public class TweenParms
	{
		internal string prop, id;
		internal Vector3 to;
		internal float delay;
		internal bool speedBased;
		internal EaseType ease;
		internal System.Action onComplete;
		internal System.Action<TweenEvent> onCompleteWithParms;
		internal object[] parms;

		public TweenParms Prop (string propertyName, Vector3 endValue) { prop = propertyName; to = endValue; return this; }
		public TweenParms Delay (float seconds) { delay = seconds; return this; }
		public TweenParms Ease (EaseType easeType) { ease = easeType; return this; }
		/// <summary>
		/// The id is stored but never read in this stub; HOTween uses it to find and kill tweens by
		/// id.
		/// </summary>
		public TweenParms Id (string tweenId) { id = tweenId; return this; }
		/// <summary>The tween's duration is read as a speed, units a second.</summary>
		public TweenParms SpeedBased () { speedBased = true; return this; }
		public TweenParms OnComplete (System.Action callback) { onComplete = callback; return this; }
		public TweenParms OnComplete (System.Action<TweenEvent> callback, params object[] callbackParms) { onCompleteWithParms = callback; parms = callbackParms; return this; }
	}

	public static class HOTween
	{
		class Tween
		{
			public object target;
			public PropertyInfo property;
			public TweenParms p;
			public float duration, elapsed;
			public Vector3 from;
			public bool begun;
		}

		static List<Tween> tweens = new List<Tween>();
		static TweenRunner runner;

		public static void To (object target, float duration, TweenParms parms) {
			if (!runner) {
				tweens.Clear();
				runner = new GameObject("HOTween").AddComponent<TweenRunner>();
			}
			// Only a property can be named, since GetProperty is used; HOTween also tweens public
			// fields.
			tweens.Add(new Tween { target = target, property = target.GetType().GetProperty(parms.prop), p = parms, duration = duration });
		}

		public static int Kill (object target) { return tweens.RemoveAll(t => t.target == target); }

		public static bool IsTweening (object target) { return tweens.Exists(t => t.target == target); }

		internal static void Step () {
			foreach (var t in tweens.ToArray()) {
				if (!tweens.Contains(t)) continue;
				t.elapsed += Time.deltaTime;
				if (t.elapsed < t.p.delay) continue;
				if (!t.begun) {
					t.begun = true;
					t.from = (Vector3)t.property.GetValue(t.target);
					if (t.p.speedBased) t.duration = Vector3.Distance(t.from, t.p.to) / t.duration;
				}
				float k = t.duration > 0 ? Mathf.Min(1, (t.elapsed - t.p.delay) / t.duration) : 1;
				float eased = t.p.ease == EaseType.EaseOutSine ? Mathf.Sin(k * Mathf.PI / 2) : k;
				t.property.SetValue(t.target, t.from + (t.p.to - t.from) * eased);
				if (k < 1) continue;
				tweens.Remove(t);
				if (t.p.onComplete != null) t.p.onComplete();
				if (t.p.onCompleteWithParms != null) t.p.onCompleteWithParms(new TweenEvent { parms = t.p.parms });
			}
		}
	}

	/// <summary>Advances the tweens as the engine's frames run.</summary>
	class TweenRunner : MonoBehaviour
	{
		void Update () { HOTween.Step(); }
	}
}
