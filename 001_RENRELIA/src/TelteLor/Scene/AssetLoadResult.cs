/*
 * Holds the Unity object produced by an asset load.
 */
using System;
using UnityEngine;

namespace TelteLor.Scene
{


	public class AssetLoadResult
	{
		public UnityEngine.Object obj_result;

		public AssetLoadResult ()
		{
		}
	}

}
