/*
 * Scrolls the main texture offset of the given renderer's shared material by speed per second and
 * wraps each axis into 0 to 1. Because the material is shared, every renderer that uses it scrolls
 * too.
 */
using UnityEngine;

namespace TelteLor.Scene
{
    public class MaterialOffsetAnimation2 : MonoBehaviour
    {
        public Renderer renderer;
        public Vector2 speed;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (renderer == null)
            {
                return;
            }

            Material mat = renderer.sharedMaterial;
            if (mat == null)
            {
                return;
            }

            Vector2 offset = mat.mainTextureOffset + speed * Time.deltaTime;
            mat.mainTextureOffset += speed * Time.deltaTime;
            // With a negative speed, an offset of 0.01 stepping by -0.02 reaches -0.01 and is
            // stored as 0.99. A value of exactly 1 or 0 is left as it is.
            if (offset.x > 1)
            {
                offset.x--;
            }
            if (offset.y > 1)
            {
                offset.y--;
            }

            if (offset.x < 0)
            {
                offset.x++;
            }
            if (offset.y < 0)
            {
                offset.y++;
            }

            mat.mainTextureOffset = offset;
        }
    }
}
