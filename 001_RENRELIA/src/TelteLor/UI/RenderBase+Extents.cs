using UnityEngine;
using TelteLor.Scene;

namespace TelteLor.UI
{
    public partial class RenderBase : MonoBehaviour
	{
	}
}
