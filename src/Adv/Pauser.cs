/*
 * Disables and later re-enables the ButtonAction components, and optionally the Collider2D
 * components, on every registered object whose tag matches. Each Pauser registers itself in a
 * shared static list from Awake until OnDestroy. Pause records, per object, exactly which
 * components it turned off, and Resume re-enables only those and then forgets them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Adv
{
	/// <summary>
	/// タグごとに止める（このコンポーネントのついたオブジェクトのうち、止めたタグのものはタッチを受けない）
	/// </summary>
	public class Pauser : MonoBehaviour
	{
		private static List<Pauser> _targets = new List<Pauser>();
		private List<Behaviour> _paused = new List<Behaviour>();

		void Awake()
		{
			_targets.Add(this);
		}

		void OnDestroy()
		{
			_targets.Remove(this);
		}

		/// <summary>
		/// a_tagのオブジェクトのボタンを止める（a_children:子のボタンも、a_colliders:当たり判定も）
		/// </summary>
		public static void Pause(string a_tag, bool a_children, bool a_colliders)
		{
			// Iterates over a snapshot so the registry can change during the loop; destroyed
			// objects compare equal to null and are skipped.
			foreach (Pauser target in _targets.ToArray())
			{
				if (target == null || !target.CompareTag(a_tag))
				{
					continue;
				}
				List<Behaviour> behaviours = new List<Behaviour>(a_children ? target.GetComponentsInChildren<ButtonAction>(true) : target.GetComponents<ButtonAction>());
				if (a_colliders)
				{
					behaviours.AddRange(a_children ? target.GetComponentsInChildren<Collider2D>(true) : target.GetComponents<Collider2D>());
				}
				foreach (Behaviour behaviour in behaviours)
				{
					// Only enabled components are disabled and recorded, so a second Pause adds no
					// duplicates and Resume never turns on something that was already off.
					if (behaviour.enabled)
					{
						behaviour.enabled = false;
						target._paused.Add(behaviour);
					}
				}
			}
		}

		/// <summary>
		/// a_tagのオブジェクトで止めたものを戻す
		/// </summary>
		public static void Resume(string a_tag)
		{
			foreach (Pauser target in _targets.ToArray())
			{
				if (target == null || !target.CompareTag(a_tag))
				{
					continue;
				}
				foreach (Behaviour behaviour in target._paused)
				{
					if (behaviour != null)
					{
						behaviour.enabled = true;
					}
				}
				target._paused.Clear();
			}
		}
	}
}
