/*
 * Keeps one UI_SingleMonsterCondition row per monster of the current squad, under FieldUI_Tracker.
 * Every Update calls Rebuild, which rebuilds only when the squad object differs from shown_squad,
 * and then refreshes each row. FindSingleCondition lets callers reach a given monster's row.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GarriNex.Field
{
	/// <summary>
	/// The conditions of the squad's monsters, one over each (made from the row template).
	/// </summary>
	public class UI_MultiMonsterCondition : MonoBehaviour
	{
		static UI_MultiMonsterCondition _instance;

		public UI_SingleMonsterCondition row_source;

		/// <summary>
		/// The rows are clones of row_source, one per squad monster in squad order, and they are
		/// emptied whenever the squad changes.
		/// </summary>
		protected List<UI_SingleMonsterCondition> rows = new List<UI_SingleMonsterCondition>();
		protected Squad shown_squad;

		public static UI_MultiMonsterCondition instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = GameObject.Instantiate(Resources.Load("field/UI_MultiMonsterCondition", typeof(GameObject))) as GameObject;
					obj.name = "UI_MultiMonsterCondition";
					_instance = obj.GetComponent<UI_MultiMonsterCondition>();
					_instance.transform.SetParent(FieldUI_Tracker.instance.transform, false);
					// The template stays hidden so only its clones show.
					_instance.row_source.gameObject.SetActive(false);
					_instance.gameObject.SetActive(false);
				}
				return _instance;
			}
		}

		public void Show()
		{
			gameObject.SetActive(true);
			Rebuild();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public UI_SingleMonsterCondition FindSingleCondition(FieldMonster m)
		{
			foreach (UI_SingleMonsterCondition row in rows)
			{
				if (row.monster == m)
				{
					return row;
				}
			}
			// Returns null when no row belongs to m.
			return null;
		}

		/// <summary>
		/// A row for each monster of the squad in battle, made again when the squad changes.
		/// </summary>
		void Rebuild()
		{
			Squad squad = FieldControl.instance != null ? FieldControl.instance.GetSquad() : null;
			// The check compares references, so a changed monster list inside the same squad
			// object leaves the rows as they are.
			if (squad == shown_squad)
			{
				return;
			}
			shown_squad = squad;
			foreach (UI_SingleMonsterCondition row in rows)
			{
				Destroy(row.gameObject);
			}
			rows.Clear();
			// A null squad leaves no rows, and the next non-null squad builds them again.
			if (squad == null)
			{
				return;
			}
			foreach (FieldMonster m in squad.monsters)
			{
				GameObject go = Instantiate(row_source.gameObject) as GameObject;
				go.transform.SetParent(transform, false);
				go.SetActive(true);
				UI_SingleMonsterCondition row = go.GetComponent<UI_SingleMonsterCondition>();
				row.Setup(m);
				rows.Add(row);
			}
		}

		void Update()
		{
			Rebuild();
			foreach (UI_SingleMonsterCondition row in rows)
			{
				row.Refresh();
			}
		}

		void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
