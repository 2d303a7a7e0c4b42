/*
 * Keeps the spawned status visuals of one character in sync with its list of status effects.
 * Effects are keyed as "type:refid". RefreshStatusEffects compares a new list with effect_dic,
 * despawns ended effects, and fires their one-shot "extra" effect through FireDamageEffect. It
 * then spawns visuals for new effects. Paths come first from per-attacker entries in
 * dic_custom_effects and otherwise from the static buff_effects table. Subclasses set
 * status_head_dummy and start refreshes when the owner's revision changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using A;
using TelteLor.Scene;

namespace GarriNex
{
namespace Field
{
	public class FieldStatusEffectManager : MonoBehaviour
	{
		/// <summary>
		/// Maps each active "type:refid" key to its spawned effect. The value is null when the
		/// effect has no visual, so the key still counts as present.
		/// </summary>
		protected Dictionary<string, FieldStatusEffect> effect_dic = new Dictionary<string, FieldStatusEffect>();
		protected Transform status_head_dummy;

		/// <summary>
		/// Set while a refresh coroutine runs, so a second refresh exits at once instead of working
		/// on effect_dic at the same time.
		/// </summary>
		protected bool refreshing_effects = false;
		protected int revision_id = -1;

		public class BuffEffect
		{
			public int attacker_ref_id=0;
			public int type;
			public string path;
			public string extra_path;
			
			public BuffEffect(int t, string p, int attacker, string ep)
			{
				attacker_ref_id = attacker;
				extra_path = ep;
				type = t;
				path = p;
			}
		}

		public static BuffEffect[] buff_effects = { 
			new BuffEffect(119, "status_sturn", 0, string.Empty),
			new BuffEffect(123, "status_timebomb01_keep", 0, "status_timebomb01_hit"),
			new BuffEffect(124,"status_timebomb01_keep", 0, "status_timebomb01_hit"),
			new BuffEffect(162,"debuff_evasion", 0, string.Empty),
			new BuffEffect(126,"status_interrupt_heal", 0, string.Empty),
			new BuffEffect(127,"status_interrupt_shieldheal", 0, string.Empty),
			new BuffEffect(113, "debuff_sleep", 0, string.Empty)
		};

		protected Dictionary<string, BuffEffect> dic_custom_effects = new Dictionary<string, BuffEffect>();

		// Use this for initialization
		public virtual void Start()
		{
			refreshing_effects = false;
			revision_id = -1;
			dic_custom_effects.Clear();
		}
	
		// Update is called once per frame
		public virtual void Update()
		{
		
		}

		public void OnDestroy()
		{
			foreach(FieldStatusEffect fx in effect_dic.Values) {
				if(fx!=null) {
					Pool.Despawn(fx.transform);
				}
			}
			dic_custom_effects.Clear();
			effect_dic.Clear();
		}

		public virtual Dictionary<string, StatusEffect> MakeEffectDic(List<StatusEffect> effects)
		{
			Dictionary<string, StatusEffect> new_dic = new Dictionary<string, StatusEffect>();
			
			foreach(StatusEffect at in effects) {
				string key = string.Format("{0}:{1}", at.GetEffectType(), at.GetRefId());
				// When a key repeats, the later effect in the list replaces the earlier one
				// instead of Add throwing.
				new_dic.Remove(key);
				new_dic.Add(key, at);
			}

			return new_dic;
		}

		public virtual void FireDamageEffect(int attacker_ref_id, int buff_type)
		{
			Coroutine ro = StartCoroutine(_FireDamageEffect(attacker_ref_id, buff_type));
		}

		public IEnumerator _FireDamageEffect(int attacker_ref_id, int buff_type)
		{
			BuffEffect att = null;
			bool effect_playing = false;
			// A custom entry for this attacker takes priority. The fallback is the first
			// buff_effects row with a matching type.
			if(dic_custom_effects.TryGetValue(string.Format("{0}:{1}", buff_type, attacker_ref_id), out att)) {
				if(att.type==buff_type && att.extra_path.Length>0) {
					var extra = new AssetLoadResult();
					yield return StartCoroutine(FieldStatusEffect.Spawn("effect/status/" + att.extra_path, transform, status_head_dummy, extra));
					effect_playing = true;
				}
			}
			
			if(!effect_playing) {
				BuffEffect[] effects = buff_effects;
				foreach(BuffEffect ser in effects) {
					if(ser.type == buff_type) {
						if(ser.extra_path.Length>0) {
							var extra = new AssetLoadResult();
							yield return StartCoroutine(FieldStatusEffect.Spawn("effect/status/" + ser.extra_path, transform, status_head_dummy, extra));
						}
						break;
					}
				}
			}
		}

		public virtual void AddCustomEffect(int attacker_ref_id, int buff_type, string effect_path, string extra_path)
		{
			string key = string.Format("{0}:{1}", buff_type, attacker_ref_id);
			// The first registration for a type and attacker pair wins, and later calls with the
			// same key are ignored. Entries with both paths empty are not stored.
			if(!dic_custom_effects.ContainsKey(key)) {
				if(effect_path.Length>0 || extra_path.Length>0) {
					BuffEffect be = new BuffEffect(buff_type, effect_path, attacker_ref_id, extra_path);
					be.attacker_ref_id = attacker_ref_id;
					be.extra_path = extra_path;
					
					dic_custom_effects.Add(key, be);
				}
			}
		}

		public virtual void RemoveAllEffect()
		{
			foreach(var kp in effect_dic) {
				if(kp.Value != null) {
					Pool.Despawn(kp.Value.transform);

					// The key is split back into type and ref id so that each removed effect still
					// plays its finishing effect.
					string[] sps = kp.Key.Split(':');
					byte att_type = (byte)System.Convert.ToInt32(sps[0]);
					int att_buffer_id = System.Convert.ToInt32(sps[1]);

					FireDamageEffect(att_buffer_id, att_type);
				}
			}
			effect_dic.Clear();
		}

		public virtual BuffEffect FindBuffEffect(StatusEffect ser)
		{
			BuffEffect be = null;
			// Returns null when neither the custom entry nor the first matching table row has a
			// persistent path.
			if(dic_custom_effects.TryGetValue(string.Format("{0}:{1}", ser.GetEffectType(), ser.GetRefId()), out be)) {
				if(be.type == ser.GetEffectType()) {
					if(be.path.Length>0) {
						return be;
					}
				}
			}
			
			BuffEffect[] effects = buff_effects;
			foreach(BuffEffect itr in effects) {
				if(itr.type == ser.GetEffectType()) {
					if(itr.path.Length<=0) {
						return null;
					}
					return itr;
				}
			}
			return null;
		}

		public IEnumerator RefreshStatusEffects(List<StatusEffect> effects, int target_revision_id)
		{
			if(refreshing_effects) {
				yield break;
			}
			
			refreshing_effects = true;

			{
				var new_dic = MakeEffectDic(effects);

				if(new_dic != null) {
					var del_list = new List<string>();
					// Effects that are still present stay and are taken out of new_dic, so only
					// additions remain. Ended effects are removed and play their finishing effect;
					// those that have a marker are despawned.
					foreach(var kp in effect_dic) {
						StatusEffect itr_if = null;
						if(new_dic.TryGetValue(kp.Key, out itr_if)) {
		
							// An effect still present is kept as it is and removed from new_dic,
							// so only additions remain afterward.
							new_dic.Remove(kp.Key);
						}
						else {
							// Null entries have nothing to despawn, but they still fire their
							// finishing effect.
							if(kp.Value!=null) {
								Pool.Despawn(kp.Value.transform);
							}

								del_list.Add(kp.Key);

								string[] sps = kp.Key.Split(':');
								byte att_type = (byte)System.Convert.ToInt32(sps[0]);
								int att_buffer_id = System.Convert.ToInt32(sps[1]);

								FireDamageEffect(att_buffer_id, att_type);
						}
					}
					foreach(string key in del_list) {
						effect_dic.Remove(key);
					}

					// The revision is recorded before the spawns, while refreshing_effects still
					// blocks any new refresh.
					revision_id = target_revision_id;

					foreach(var kp in new_dic) {
						BuffEffect att = null;
						bool effect_playing = false;
						StatusEffect ser_if = kp.Value;

						if(dic_custom_effects.TryGetValue(string.Format("{0}:{1}", ser_if.GetEffectType(), ser_if.GetRefId()), out att)) {
							if(att.type == ser_if.GetEffectType()) {
								if(att.path.Length>0) {
									var ar = new AssetLoadResult();
									yield return StartCoroutine(FieldStatusEffect.Spawn("effect/status/" + att.path, transform, status_head_dummy, ar));
									if(ar.obj_result!=null) {
										effect_dic.Add(kp.Key, ar.obj_result as FieldStatusEffect);
									}
									// Waiting a frame after each spawn spreads several new visuals
									// over several frames.
									yield return null;
		
									effect_playing = true;
								}
							}
						}
		
						if(!effect_playing) {
							BuffEffect[] effects2 = buff_effects;
							foreach(BuffEffect ser in effects2) {
								if(ser.type == ser_if.GetEffectType()) {
									if(ser.path.Length>0) {
										var ar = new AssetLoadResult();
										yield return StartCoroutine(FieldStatusEffect.Spawn("effect/status/" + ser.path, transform, status_head_dummy, ar));
										if(ar.obj_result!=null) {
											effect_dic.Add(kp.Key, ar.obj_result as FieldStatusEffect);
										}
										yield return null;
		
									}
									else {
										// A known type with no path is stored as null, so it is
										// not looked up again on the next refresh.
										effect_dic.Add(kp.Key, null);
									}
									break;
								}
							}
						}
						else if(!effect_dic.ContainsKey(kp.Key)) {
							// A custom spawn that returned nothing still records its key, so the
							// refresh does not retry it.
							effect_dic.Add(kp.Key, null);
						}
					}
				}
			}
			
			refreshing_effects = false;
		}
	}
}
}
