namespace TelteLor.Scene
{
	/// <summary>
	/// Where an asset comes from. The first ten are the bundle categories, in the order of
	/// AssetManager.is_divided and is_dynamic; their names are the bundle files' prefixes and the
	/// version table's keys, so no other name shares their values. The rest load from Resources:
	/// MeshSprite keeps one texture cache per value below 12.
	/// </summary>
	public enum AssetType
	{
		cutscene,
		effect,
		guardian,
		mainui,
		misc,
		monster,
		scene,
		collection,
		movie,
		etc,

		Resources,

		// The characters' assets (AssetManager.CharClassToAssetType), from Resources too.
		char_warrior = 12,
		char_archer,
		char_wizard,

		// The names the game passes for the textures and prefabs it loads from Resources.
		RESOURCES = Resources,
		Resource = Resources,
		ResourceInternal = Resources,
		BuildIn = Resources,
		Global = Resources,
		Common = Resources,
		restext = Resources,
		png_default = Resources,
		FILE = Resources,
		DATA = Resources,
		ASSET = Resources,
		AssetBundle = Resources,
		Assetbundle = Resources,
		BundleResource = Resources,
		FieldAsset = Resources,
		PACKAGE = Resources,
		ATLAS = Resources,
		Atlas = Resources,
		TEX_DATA = Resources,
		Texture = Resources,
		TEXTURE = Resources,
		UI_Texture = Resources,
		UI = Resources,
		Popup = Resources,
		Prefab = Resources,
		Prefabs = Resources,
		Effect = Resources,
		Light = Resources,
		Level1 = Resources,
		ObdeVio = Resources,
	}
}
