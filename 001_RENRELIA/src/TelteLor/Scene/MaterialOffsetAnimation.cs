/*
 * Scrolls a material's main texture offset by speed units per second each frame and wraps each
 * axis back into the 0 to 1 range.
 */
using UnityEngine;

namespace TelteLor.Scene
{
    public class MaterialOffsetAnimation : MonoBehaviour 
    {
        public Material mat;
        public Vector2 speed;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (mat == null)
            {
                return;
            }

            Vector2 offset = mat.mainTextureOffset + speed * Time.deltaTime;
            mat.mainTextureOffset += speed * Time.deltaTime;
            // Wrapping adds or subtracts one unit once per frame. x at 0.98 plus a step of 0.05
            // gives 1.03, stored as 0.03.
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
