/*
 * Shows a PictureData's texture on the MeshSprite and polls it every frame until StopUpate is
 * called. Each poll reports visibility to the PictureData: a disabled renderer counts as invisible
 * and can trigger an unload, otherwise the poll counts as visible and can trigger a delayed load.
 * The texture is reapplied whenever the data's revision differs from the last one applied. The
 * Setup overloads fetch a PictureData shared through PictureDataManager by file path and do
 * nothing for an empty url or path.
 */
using UnityEngine;

namespace TelteLor.UI
{
	[RequireComponent(typeof(MeshSprite))]
	public class PictureControl : MonoBehaviour
	{
		// 表示するpicture
		private PictureData picData;

		MeshSprite ms;
		MeshRenderer mr;
		private int revision_id=-1;

		private bool update_state=true;

		private void Start()
		{
		}

		private void Update()
		{
			if (!update_state) {
				return;
			}
			UpdatePicData();
		}

		public void StopUpate()
		{
			update_state = false;
		}

		public void Setup(PictureData p)
		{
			picData = p;
			// A revision of −1 never matches, since PictureData starts at 1, so the next poll
			// applies the current texture.
			revision_id = -1;
			update_state = true;
			UpdatePicData();
		}

		public void Setup(string picture_url, string file_path)
		{
			if (string.IsNullOrEmpty(picture_url)) {
				return;
			}
			if (string.IsNullOrEmpty(file_path)) {
				return;
			}
			PictureData p = PictureDataManager.GetPictureData(picture_url, file_path);
			if (p != null) {
				Setup(p);
			}
		}

		// visible_delay_time : specify reload time. when visible again after invisible.
		public void Setup(string picture_url, string file_path, float visible_delay_time)
		{
			if (string.IsNullOrEmpty(picture_url)) {
				return;
			}
			if (string.IsNullOrEmpty(file_path)) {
				return;
			}
			// This passes a null default texture. A new entry therefore shows nothing until it
			// loads, because SetTexture is skipped while tex is null.
			PictureData p = PictureDataManager.GetPictureData(picture_url, file_path, null);
			if (p != null) {
				// The delay is written onto the shared PictureData, so it affects every control
				// that uses the same file path.
				p.visible_delay_time = visible_delay_time;
				Setup(p);
			}
		}

		// always reload if visible.
		public void Setup_ForImage(string picture_url, string file_path)
		{
			if (string.IsNullOrEmpty(picture_url)) {
				return;
			}
			if (string.IsNullOrEmpty(file_path)) {
				return;
			}
			PictureData p = PictureDataManager.GetPictureData(picture_url, file_path, null);
			if (p != null) {
				// A zero delay starts loading on the first visible poll in which the manager is
				// not already loading.
				p.visible_delay_time = 0;
				Setup(p);
			}
		}

		public int GetRevisionID() {
			return revision_id;
		}
		
		private void UpdatePicData()
		{
			if (picData == null) {
				return;
			}
			if (ms == null) {
				ms = GetComponent<MeshSprite>();
			}
			if (mr == null) {
				mr = GetComponent<MeshRenderer>();
			}

			// Without a MeshRenderer, the picture is always treated as visible.
			if (mr != null) {
				if (!mr.enabled) {
					picData.OnInvisible(ms);
					return;
				}
			}
			picData.OnVisible();
			if (picData.revision != revision_id) {
				revision_id = picData.revision;
				if (picData.tex != null) {
					ms.SetTexture(picData.tex);
				}
			}
		}
	}
}
