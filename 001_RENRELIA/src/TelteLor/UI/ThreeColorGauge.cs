/*
 * Draws one bar as three consecutive segments sized by three values' shares and fills them from a
 * single 0–1 fraction. Setup stores the shares, rescales the segments' widths and calls Init. Init
 * lays the segments end to end, with a divider before each non-empty later segment. Both fill
 * methods rely on the shares Setup stored.
 */
using UnityEngine;

namespace TelteLor.UI { 
	public class ThreeColorGauge : MonoBehaviour {

		public enum AlignH
		{
			Left,		//!< 左寄せ.
			Right,		//!< 右寄せ.
			Center,		//!< センタリング.
		}

		public SpriteGauge[] 	gauges;
		public Texture[]		tex_gauge;
		public UnityEngine.Transform[] 	line_gap;

		int 					total_value;
		byte[] 					gauge_type;
		Vector3[] 				scale_value = new Vector3[3];
		float[]					gauges_ratio = new float[3];
		float					all_scale;

		void Start () {
		}
		
		void Update () {
		}
		
		public void UpdateDataNow()
		{
			Init();
		}

		public void Init()
		{
			Vector3 calc_v = new Vector3(0, 0, 0);
			float calc = 0;

			//1段目
			gauges[0].gameObject.transform.localPosition = Vector3.zero;
			// The next position advances by twice this segment's x scale; the divider after it
			// shows only when the next share is positive.
			calc += gauges[0].transform.localScale.x * 2;
			calc_v.Set(calc, 0, 0);

			if(line_gap.Length > 0)
			{
				if (line_gap[0] != null)
				{
					if (gauges_ratio[1] > 0)
					{
						line_gap[0].gameObject.SetActive(true);
						line_gap[0].gameObject.transform.localPosition = calc_v;
					}
					else
					{
						line_gap[0].gameObject.SetActive(false);
					}
				}
			}

			//2段目
			gauges[1].gameObject.transform.localPosition = calc_v;
			calc += gauges[1].transform.localScale.x * 2;
			calc_v.Set(calc, 0, 0);

			if(line_gap.Length > 1)
			{
				if (line_gap[1] != null)
				{
					if (gauges_ratio[2] > 0)
					{
						line_gap[1].gameObject.SetActive(true);
						line_gap[1].gameObject.transform.localPosition = calc_v;
					}
					else
					{
						line_gap[1].gameObject.SetActive(false);
					}
				}
			}

			//3段目
			gauges[2].gameObject.transform.localPosition = calc_v;
		}

		public void Setup(byte[] g_type, int value1, int value2, int value3)
		{
			total_value = value1 + value2 + value3;

			if(g_type != null)
			{
				SetGaugeType(g_type);
				// When all three types match, the whole total goes to the first segment, and the
				// other two get zero width.
				if(g_type[0] == g_type[1] && g_type[1] == g_type[2])
				{
					value1 = total_value;
					value2 = 0;
					value3 = 0;
				}
			}

			// Example: values 2, 1, 1 give shares 0.5, 0.25, 0.25, so a summed x scale of 4
			// becomes widths 2, 1, 1.
			gauges_ratio[0] = value1 > 0 ? ((float)value1 / (float)total_value) : 0;
			gauges_ratio[1] = value2 > 0 ? ((float)value2 / (float)total_value) : 0;
			gauges_ratio[2] = value3 > 0 ? ((float)value3 / (float)total_value) : 0;

			float all_value = gauges[0].transform.localScale.x + gauges[1].transform.localScale.x + gauges[2].transform.localScale.x;
			// all_scale keeps the last positive summed width, so segments already collapsed to
			// zero width are still rescaled from it.
			if (all_value > 0) all_scale = all_value; else all_value = all_scale;

			scale_value[0].Set(all_value * gauges_ratio[0], gauges[0].transform.localScale.y, gauges[0].transform.localScale.z);
			scale_value[1].Set(all_value * gauges_ratio[1], gauges[1].transform.localScale.y, gauges[1].transform.localScale.z);
			scale_value[2].Set(all_value * gauges_ratio[2], gauges[2].transform.localScale.y, gauges[2].transform.localScale.z);

			gauges[0].transform.localScale = scale_value[0];
			gauges[1].transform.localScale = scale_value[1];
			gauges[2].transform.localScale = scale_value[2];

			Init();
		}

		public void SetGaugeType(byte[] g_type)
		{
			gauge_type = g_type;
			// Types 1 to 3 pick texture 0 to 2; other values leave the segment's texture
			// unchanged.
			for(int i = 0; i < g_type.Length; ++i)
			{
				switch(g_type[i])
				{
				case 1:
					gauges[i].SetTexture(tex_gauge[0]);
					break;
				case 2:
					gauges[i].SetTexture(tex_gauge[1]);
					break;
				case 3:
					gauges[i].SetTexture(tex_gauge[2]);
					break;
				}
			}
		}

		/// <summary>
		/// Example with shares 0.5, 0.25, 0.25 and gauge 0.6: the first segment fills fully, the
		/// second gets 0.1 / 0.25 = 0.4, the third 0.
		/// </summary>
		public void SetGaugeNow(float gauge)
		{
			float valurare = 0;
			for (int i = 0; i < 3; i++)
			{
				valurare += gauges_ratio[i];
				if(valurare <= gauge)
				{
					gauges[i].SetGaugeNow(1);
				}
				else
				{
					float diff = gauge - (valurare - gauges_ratio[i]);

					if(diff > 0)
					{
						gauges[i].SetGaugeNow(diff / gauges_ratio[i]);
					}
					else
					{
						gauges[i].SetGaugeNow(0);
					}
				}
			}
		}

		/// <summary>
		/// Returns the type of the furthest segment with any fill, or 0 if none is filled or no
		/// types were set.
		/// </summary>
		public byte GetCurrentGuageType()
		{
			for (int i = 2; i >= 0; --i)
			{
				if (gauges[i].cur_gauge > 0)
				{
					return gauge_type != null ? gauge_type[i] : (byte)0;
				}
			}

			return 0;
		}

		/// <summary>
		/// Same walk as SetGaugeNow, but only the partly filled segment goes through the segment's
		/// SetGauge; full and empty ones use SetGaugeNow.
		/// </summary>
		public void SetGauge(float gauge)
		{
			float valurare = 0;
			for (int i = 0; i < 3; i++)
			{
				valurare += gauges_ratio[i];
				if(valurare <= gauge)
				{
					gauges[i].SetGaugeNow(1);
				}
				else
				{
					float diff = gauge - (valurare - gauges_ratio[i]);

					if(diff > 0)
					{
						gauges[i].SetGauge(diff / gauges_ratio[i]);
					}
					else
					{
						gauges[i].SetGaugeNow(0);
					}
				}
			}
		}
	}
}
