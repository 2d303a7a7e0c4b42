/*
 * Tests for TelteLor's drawn controls. Each test builds controls through the Ui helpers and steps
 * the engine so they rebuild their meshes. It then reads vertices, colours, UVs, clip states or
 * renderer flags back from the MeshFilter and components. Glyphs are checked as quads of four
 * vertices each, so vertex 4n is the first corner of the n-th drawn letter.
 */
using TelteLor.UI;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>TelteLor's drawn controls, read back from their meshes.</summary>
    public class TelteUiTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts on a reset engine with a
        /// camera.
        /// </summary>
        public TelteUiTests() { Engine.Reset(); Ui.Camera(); }

        [Fact]
        public void LabelLaysOutWrapsAlignsColoursAndEndsWithEllipsis()
        {
            TextLabel l = Ui.Label("label");
            l.max_line_width = 50;
            l.SetText("ab cd ef");
            Engine.Step();
            Mesh m = l.GetComponent<MeshFilter>().sharedMesh;
            // The space at the wrap point is not drawn, so 'e' is the sixth glyph and its first
            // vertex, v[20], sits at (0, -1) at the start of the second line.
            Assert.Equal("ab cdef", Ui.Letters(l));
            Vector3[] v = m.vertices;
            Assert.Equal(new Vector3(0, 0), v[0]);
            // v[3] is the first glyph's last corner, so a glyph here is half a unit wide and a
            // line is one unit tall.
            Assert.Equal(new Vector3(0.5f, -1), v[3]);
            Assert.Equal(new Vector3(0, -1), v[20]);
            Assert.Equal(new Vector2(2.5f, 0), (Vector2)l.GetTotalEnd());

            l.halign = TextLabel.HAlign.Right;
            l.SetText("ab cd\nefghijk");
            Engine.Step();
            v = m.vertices;
            Assert.Equal("ab cdefghijk", Ui.Letters(l));
            // With right alignment, the five-glyph line "ab cd" is 2.5 wide and ends at x 0, so it
            // starts at -2.5.
            Assert.Equal(-2.5f, v[0].x, 3);
            Assert.Equal(-2.5f, v[20].x, 3);
            // "efghijk" breaks after 'i' at the same width, so 'j' (v[40]) opens a third line at y
            // -2, and "jk", one unit wide, starts at x -1.
            Assert.Equal(-1f, v[40].x, 3);
            Assert.Equal(-2f, v[40].y, 3);

            l.SetTextBlocks(TextLabel.MakeTextBlocks("^1ab ^2cd ef"));
            l.Reserve_SetTextEllipsis();
            // Two frames are stepped, as the ellipsis is only reserved at this point.
            Engine.Step(2);
            Assert.Equal("ab c...", Ui.Letters(l));
            Color32[] c = m.colors32;
            // The ^1 and ^2 marks pick palette colours: 'a' (c[0]) takes palette 1 and 'c' (c[12])
            // takes palette 2, while the first dot (c[16]) is white.
            Assert.Equal((Color32)TextLabel.palettes[1], c[0]);
            Assert.Equal((Color32)TextLabel.palettes[2], c[12]);
            Assert.Equal((Color32)Color.white, c[16]);
        }

        [Fact]
        public void DestroyingALabelOrSpriteReleasesItsMeshWithoutAnError()
        {
            var errors = new System.Collections.Generic.List<string>();
            // Warnings, errors and exceptions are collected, and plain log lines are ignored.
            Application.LogCallback log = (text, trace, type) => { if (type != LogType.Log) errors.Add(text); };
            Application.logMessageReceived += log;
            try
            {
                TextLabel l = Ui.Label("label");
                l.SetText("ab");
                MeshSprite s = Ui.Add<MeshSprite>("sprite");
                s.shader = Shader.Find("DSCommon/UI/Basic");
                s.SetTexture(new Texture2D(64, 64));
                s.color = Color.red; // a tinted sprite builds its own mesh, not the shared quad
                Engine.Step();
                Mesh labelMesh = l.GetComponent<MeshFilter>().sharedMesh, spriteMesh = s.GetComponent<MeshFilter>().sharedMesh;
                Object.Destroy(l.gameObject);
                Object.Destroy(s.gameObject);
                Engine.Step();
                Assert.Empty(errors);
                // The meshes compare equal to null through Unity's overloaded == once they are
                // destroyed.
                Assert.True(labelMesh == null && spriteMesh == null);
            }
            finally { Application.logMessageReceived -= log; }
        }

        [Fact]
        public void ATintedSpriteGivenItsTextureAfterItsFirstFrameIsDrawnWhole()
        {
            MeshSprite s = Ui.Add<MeshSprite>("sprite");
            s.shader = Shader.Find("DSCommon/UI/Basic");
            s.color = Color.red;
            Engine.Step();
            s.SetTexture(new Texture2D(64, 64));
            Engine.Step();
            // The top-left corner at (-1, 1) shows the full quad, not one built before the texture
            // came.
            Assert.Equal(new Vector3(-1, 1), s.GetComponent<MeshFilter>().sharedMesh.vertices[0]);
        }

        [Fact]
        public void SpriteAndBoardAreClippedByAClipperOrAParentClipper()
        {
            Clipper clip = Ui.Add<Clipper>("clip");
            clip.begin = new Vector2(-0.5f, -5);
            clip.end = new Vector2(5, 5);
            Shader sh = Shader.Find("DSCommon/UI/Basic");
            MeshSprite s = Ui.Add<MeshSprite>("sprite");
            s.shader = sh;
            s.SetTexture(new Texture2D(64, 64));
            s.SetClipper(clip);
            MeshSprite p = Ui.Add<MeshSprite>("parent_clipped");
            p.shader = sh;
            p.SetTexture(new Texture2D(64, 64));
            p.SetParentClipper(clip);
            FrameBoard b = Ui.Add<FrameBoard>("board");
            b.shader = sh;
            b.SetTexture(new Texture2D(64, 64));
            b.size = new Vector2(4, 1);
            b.frame_only = false;
            b.SetClipper(clip);
            b.transform.position = new Vector3(-2.5f, 0, 0);
            Engine.Step(2);

            foreach (MeshSprite m in new[] { s, p })
            {
                Mesh mesh = m.GetComponent<MeshFilter>().sharedMesh;
                // The quad spans -1 to 1, and the clip's left edge at -0.5 cuts a quarter of its
                // width, so the left UV becomes 0.25.
                Assert.Equal(new Vector3(-0.5f, 1), mesh.vertices[0]);
                Assert.Equal(0.25f, mesh.uv[0].x, 3);
            }
            Assert.Equal(ClipState.Partial, s.GetLastClipState());
            Vector3[] bv = b.GetComponent<MeshFilter>().sharedMesh.vertices;
            Assert.Equal(6 * 4, bv.Length);
            // The board's local 0 to 4 lies at world -2.5 to 1.5; after the left clip at -0.5, all
            // 24 vertices lie in local x 2 to 4.
            Assert.All(bv, x => Assert.InRange(x.x, 2f, 4f));

            // a new UV size rebuilds the quad, which is clipped again though it did not move
            s.SetUVSize(1, 1);
            Engine.Step();
            Assert.Equal(new Vector3(-0.5f, 1), s.GetComponent<MeshFilter>().sharedMesh.vertices[0]);

            s.transform.position = new Vector3(-3, 0, 0);
            Engine.Step();
            // At x -3 the sprite spans -4 to -2, wholly left of the clip, so it is invisible and
            // its renderer is turned off.
            Assert.Equal(ClipState.Invisible, s.GetLastClipState());
            Assert.False(s.GetComponent<MeshRenderer>().enabled);
        }

        [Fact]
        public void GaugeEasesToItsValueOverFrames()
        {
            SpriteGauge g = Ui.Add<SpriteGauge>("gauge");
            g.shader = Shader.Find("DSCommon/UI/Basic");
            g.texture = new Texture2D(16, 16);
            g.SetGaugeNow(0.2f);
            Engine.Step();
            g.SetGauge(0.8f);
            Engine.Step(5);
            Assert.InRange(g.cur_gauge, 0.21f, 0.79f);
            float first = g.cur_gauge - 0.2f;
            Engine.Step(5);
            Assert.True(g.cur_gauge - 0.2f - first < first, "eases: the second five frames move less than the first");
            Assert.True(Engine.RunUntil(() => g.cur_gauge == 0.8f, 600));
            Engine.Step();
            float right = float.MinValue;
            foreach (Vector3 v in g.GetComponent<MeshFilter>().sharedMesh.vertices) right = Mathf.Max(right, v.x);
            // The gauge's quad spans -1 to 1, so a value of 0.8 puts the right edge at -1 + 0.8 *
            // 2 = 0.6.
            Assert.Equal((0.8f - 0.5f) * 2, right, 3);
        }
    }
}
