/*
 * Attribute that can be applied several times to any target; it keeps a name and that name's
 * string hash, taken once in the constructor, so a null name throws there.
 */
using UnityEngine;
using System;

namespace GarriNex.SandBox
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class CheckVersionConfig : Attribute
	{
		private string _name;
		public int _name_hash;
		public CheckVersionConfig(string name)
		{
			_name = name;
			_name_hash = name.GetHashCode();
		}

		public string name
		{
			get { return _name; }
		}

		public int name_hash
		{
			get { return _name_hash; }
		}
	}
}
