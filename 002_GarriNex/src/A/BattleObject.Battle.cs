using UnityEngine;

namespace A
{
	/// <summary>
	/// A battle object on the field: its side ("A" the player's, "B" the opponent's), serial and
	/// key, HP and shield, and the field object that shows it (view). A hit on it changes the
	/// numbers here and tells the view, which plays it.
	/// </summary>
	public partial class BattleObject
	{
		protected string side = "A";
		protected int group;
		protected int serial;
		public int cur_hp;
		public int max_hp;
		public int cur_shield;
		public int max_shield;
		public Component view;

		public void SetSide(string side)
		{
			this.side = side;
		}

		public void SetGroup(int group)
		{
			this.group = group;
		}

		public void SetSerial(int serial)
		{
			this.serial = serial;
		}

		public string GetKey()
		{
			return side + serial;
		}

		public string GetSide()
		{
			return side;
		}

		public int GetCurHp()
		{
			return cur_hp;
		}

		public int get___n4a64a107f0cb32536e5bce6c()
		{
			return cur_shield;
		}

		/// <summary>
		/// "p" a character, "g" a guardian, "m" a monster.
		/// </summary>
		public virtual string get___n4bf5122f344554c53bde2ebb()
		{
			return "p";
		}

		/// <summary>
		/// The ref id of what it is (class, guardian or monster).
		/// </summary>
		public virtual int __ndc0e9c3658a1a3ed1ec94274()
		{
			return 0;
		}

		/// <summary>
		/// Where a text over it shows (the head dummy, else the object).
		/// </summary>
		public Transform __n01ba4719c80b6fe911b091a7()
		{
			if(view == null)
				return null;
			return view.transform;
		}

		/// <summary>
		/// Its status markers.
		/// </summary>
		public GarriNex.Field.FieldStatusEffectManager __nc555eab45d08845ae9f10d45()
		{
			if(view == null)
				return null;
			return view.GetComponentInChildren<GarriNex.Field.FieldStatusEffectManager>(true);
		}

		/// <summary>
		/// Blocked (or struck through a block): the view plays the block.
		/// </summary>
		public void __nd4ea3fc5537ce615543ea44f()
		{
			Send("OnBlock", null);
		}

		/// <summary>
		/// The first tick of a hit: its status effects replace the ones the object carries.
		/// </summary>
		public void __n68aa2e2ee5dff96e3355e6c7(AttackHit attack_event)
		{
			foreach(StatusEffect e in attack_event.status_effects)
			{
				StatusEffect old = GetBattleStatus().effects.Find(x => x.GetEffectType() == e.GetEffectType() && x.GetRefId() == e.GetRefId());
				if(old != null)
				{
					GetBattleStatus().effects.Remove(old);
					e.stack = old.stack + 1;
				}
				if(e.remain_turn > 0)
					GetBattleStatus().effects.Add(e);
			}
			if(attack_event.status_effects.Count > 0)
				++GetBattleStatus().revision;
		}

		/// <summary>
		/// A tick of damage: damage takes HP, crit damage takes the shield; the last tick makes
		/// the view play the hit.
		/// </summary>
		public void __n58f7b0780592032e4d8602a3(int damage, int crit_damage, AttackHit attack_event, bool last)
		{
			cur_hp = Mathf.Max(0, cur_hp - damage);
			cur_shield = Mathf.Max(0, cur_shield - crit_damage);
			Send("OnHit", last);
		}

		/// <summary>
		/// A critical that found no shield to break.
		/// </summary>
		public void __n50cff72c8e550546d661ec23()
		{
			Send("OnShieldEmpty", null);
		}

		/// <summary>
		/// A hit that did no damage.
		/// </summary>
		public void __nf94d7226f46fe9ddfec9f135()
		{
			GarriNex.Field.UI_Damage.Spawn_NoDamage(__n01ba4719c80b6fe911b091a7());
		}

		/// <summary>
		/// A physical damage number.
		/// </summary>
		public void __n7c2f2290b282a9630f38a244(int amount, int start_time, int max_time, byte type)
		{
			GarriNex.Field.UI_Damage.Spawn(__n01ba4719c80b6fe911b091a7(), amount, type);
		}

		/// <summary>
		/// A spirit damage number.
		/// </summary>
		public void __nb7586d310e5efb1b7d10a917(int amount, int start_time, int max_time, byte type)
		{
			GarriNex.Field.UI_Damage.Spawn(__n01ba4719c80b6fe911b091a7(), amount, type);
		}

		public BattleObject GetTargetObject()
		{
			return this;
		}

		public BattleStatus GetStatusEffects()
		{
			return GetBattleStatus();
		}

		public string GetCharacterType()
		{
			return get___n4bf5122f344554c53bde2ebb();
		}

		public virtual GarriNex.SandBox.Element GetElement()
		{
			return GarriNex.SandBox.Element.None;
		}

		/// <summary>
		/// The element the object stands against attacks with (its partner guardian's, where it
		/// has one).
		/// </summary>
		public virtual GarriNex.SandBox.Element GetSeriesElement()
		{
			return GetElement();
		}

		/// <summary>
		/// Sets the maximum HP and shield from what the object is.
		/// </summary>
		public virtual void RefreshBattleStats()
		{
		}

		public virtual int GetAttack()
		{
			return 0;
		}

		public virtual int GetDefense()
		{
			return 0;
		}

		/// <summary>
		/// The chance of a critical, in percent.
		/// </summary>
		public virtual int GetCritical()
		{
			return 0;
		}

		public int GetCurShield()
		{
			return cur_shield;
		}

		public float GetHpRate()
		{
			return max_hp > 0 ? (float)cur_hp / max_hp : 0f;
		}

		public float GetShieldRate()
		{
			return max_shield > 0 ? (float)cur_shield / max_shield : 0f;
		}

		public bool IsDead()
		{
			return cur_hp <= 0;
		}

		/// <summary>
		/// Ready for a battle: HP and shield full, no status effects.
		/// </summary>
		public void __n7cb7c4547cf2653590d7a9ac()
		{
			RefreshBattleStats();
			cur_hp = max_hp;
			cur_shield = max_shield;
			GetBattleStatus().effects.Clear();
			++GetBattleStatus().revision;
		}

		/// <summary>
		/// Back on its feet after being beaten: HP and shield full.
		/// </summary>
		public void Revive()
		{
			cur_hp = max_hp;
			cur_shield = max_shield;
		}

		/// <summary>
		/// Where its field object stands (an attacker runs up to it).
		/// </summary>
		public Vector3 RootPos()
		{
			return view.transform.position;
		}

		/// <summary>
		/// Where an effect aimed at it plays: its field object.
		/// </summary>
		public Transform Waist()
		{
			return view.transform;
		}

		public Transform GetHitTransform()
		{
			return Waist();
		}

		public Transform GetBodyTransform()
		{
			return Waist();
		}

		/// <summary>
		/// Where a projectile at it flies: the weapon bone of its rig, else its field object.
		/// </summary>
		public Transform GetWeaponTransform()
		{
			TelteLor.Scene.RigManager rig = view.GetComponent<TelteLor.Scene.RigManager>();
			Transform weapon = rig != null ? rig.FindChild("weapon") : null;
			return weapon != null ? weapon : view.transform;
		}

		/// <summary>
		/// How long its field object plays a hit.
		/// </summary>
		public float AttackResultPlayTime()
		{
			return GarriNex.Field.FieldPC.HIT_TIME;
		}

		void Send(string message, object value)
		{
			if(view != null)
				view.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
