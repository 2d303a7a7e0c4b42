/*
 * Makes a text label use the shader set in its public field, returned from GetShader.
 */
using UnityEngine;

namespace TelteLor.UI {
    [ExecuteInEditMode()]
    [RequireComponent( typeof( MeshFilter ) )]
    [RequireComponent( typeof( MeshRenderer ) )]
    public class TextLabel_CustomShader : TextLabel {
        public Shader shader;
        public override Shader GetShader() {
            return shader;
        }
    }
}
