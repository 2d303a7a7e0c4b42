/*
 * Keeps a set of guardian uids that count as used. Parse replaces the set from a JSON array,
 * Update adds to it, and each change increments the inherited revision counter, so Parse raises it
 * twice (once in Clear, once in Update).
 */
using System.Collections.Generic;
using UnityEngine;
using ModelData = A.ModelData;
using GuardianData = A.Guardian;

namespace GarriNex.SandBox
{
	/// <summary>
	/// 용병용 사용된 수호신 목록
	/// </summary>
	public class MercenaryUsedGuardian : ModelData
	{
		public HashSet<long> set_used_guardian_uid = new HashSet<long>();

		/// <summary>
		/// g must not be null; the check uses only its Uid.
		/// </summary>
		public bool IsUsedGuardian( GuardianData g)
		{
			return set_used_guardian_uid.Contains( g.Uid);
		}

		public bool IsUsedGuardian(long uid)
		{
			return set_used_guardian_uid.Contains(uid);
		}

		public void Clear()
		{
			set_used_guardian_uid.Clear();
			++revision;
		}

		public void Parse(List<object> _array_data)
		{
			Clear();
			Update(_array_data);
		}

		public void Update(List<object> _array_data)
		{
			// Each element must be a JsonDic; the cast throws otherwise. A null list throws at the
			// foreach.
			foreach (object obj in _array_data)
			{
				TelteLor.MiniJSON.JsonDic js = (TelteLor.MiniJSON.JsonDic)obj;
				long uid  = js.GetLong( "guardian_uid");
				// Uids already present are ignored by the HashSet, so repeated updates do not
				// duplicate entries.
				set_used_guardian_uid.Add(uid);
			}
			++revision;
		}
	}
}
