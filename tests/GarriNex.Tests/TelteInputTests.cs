/*
 * Drives the touch controls through the Ui and Engine helpers: a vertical and a horizontal scroll
 * board are dragged, left to glide and tapped, an AlphaFader panel fades while the static
 * back-button stack routes the back key, and a TextInputControl takes injected typing. Callbacks
 * records each call it gets as a string, so tests compare the list in order. RowBoard and
 * ColumnBoard only hand their rows to the base board for layout. The constructor resets the engine
 * and the fader's static back-button state before every test.
 */
using System.Collections.Generic;
using TelteLor;
using TelteLor.UI;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>A screen's callbacks, as ButtonControl.SetCallback and AlphaFader send them.</summary>
    public class Callbacks : MonoBehaviour
    {
        public readonly List<string> calls = new List<string>();
        void OnBtnBack(ButtonControl b) { calls.Add("back:" + b.name); }
        void OnFadeEnd(bool is_fade_out) { calls.Add(is_fade_out ? "faded out" : "faded in"); }
    }

    /// <summary>A list screen: its rows are built and laid out as the game's boards do.</summary>
    public class RowBoard : ScrollBoardControl
    {
        /// <summary>
        /// The rows are stored in items before PostBuildItemList lays them out; ColumnBoard below
        /// does the same for columns.
        /// </summary>
        public void Build(ScrollBoardItem[] rows) { items = rows; PostBuildItemList(); }
    }

    /// <summary>A horizontal list screen: its columns are built and laid out as the game's boards do.</summary>
    public class ColumnBoard : ScrollBoardControlH
    {
        public void Build(ScrollBoardItemH[] columns) { items = columns; PostBuildItemList(); }
    }

    /// <summary>TelteLor's touch controls and text field driven by injected touches and typing.</summary>
    public class TelteInputTests
    {
        public TelteInputTests()
        {
            Engine.Reset();
            Ui.Camera();
            InputModule.layer = 0;
            // Panels and scene changes of earlier tests, destroyed with their scene, leave no back button or lock behind.
            AlphaFader.SceneChangeBackButtonLock = false;
            ((System.Collections.Generic.Stack<ButtonControl>)typeof(AlphaFader).GetField("synced_backbuttons", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
        }

        /// <summary>
        /// Gives the button a 2 by 1 box collider at its origin and routes its press to the named
        /// method on the screen object, so presses land in Callbacks.
        /// </summary>
        static ButtonControl Button(string name, Callbacks screen, string method)
        {
            ButtonControl b = Ui.Add<ButtonControl>(name);
            b.col = Ui.Box(b, Vector3.zero, new Vector3(2, 1, 1));
            b.SetCallback(screen.gameObject, method);
            return b;
        }

        [Fact]
        public void ScrollBoardFollowsTheDragFlingsToItsEndAndSelectsATappedRow()
        {
            Clipper clip = Ui.Add<Clipper>("clip");
            clip.transform.position = new Vector3(0, -3, 0);
            clip.begin = new Vector2(-5, 0);
            clip.end = new Vector2(5, 3);
            // The clipper's visible area is 10 wide and spans world y from -3 to 0, begin and end
            // offset by the clipper's position.
            Ui.Box(clip, new Vector3(0, 1.5f, 1), new Vector3(10, 3, 1));
            GameObject go = new GameObject("list");
            go.SetActive(false);
            RowBoard board = go.AddComponent<RowBoard>();
            board.clipper = clip;
            board.scroll_root = new GameObject("root").transform;
            board.scroll_root.SetParent(go.transform, false);
            go.SetActive(true);
            ScrollBoardItem[] rows = new ScrollBoardItem[6];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = Ui.Add<ScrollBoardItem>("row" + i, board.scroll_root);
                rows[i].col = Ui.Box(rows[i], new Vector3(0, -0.5f, 0), new Vector3(4, 1, 1));
            }
            board.Build(rows);
            Engine.Step();
            // Rows stack downward one unit each from scroll_root at 0, so row 2 sits at y -2.
            Assert.Equal(-2f, rows[2].transform.position.y, 3);

            Ui.Drag(new Vector3(0, -2.5f, 0), new Vector3(0, -1.5f, 0), 4);
            // Mid-drag the list has followed the finger by at least its one-unit move without
            // passing its end at 3.15.
            Assert.InRange(board.scroll_root.localPosition.y, 1f, 3.15f);
            Engine.Step(120);
            // After the fling the list rests at its end: six rows of height 1 less 0.95 of the
            // 3-unit view, 6 - 2.85 = 3.15.
            Assert.Equal(6 - 3 * 0.95f, board.scroll_root.localPosition.y, 3);

            // Row 4 now sits at -4 + 3.15 = -0.85, so the tap hits the middle of its box at -1.35,
            // inside the view.
            Ui.Tap(rows[4].transform.position + new Vector3(0, -0.5f, 0));
            Assert.Same(rows[4], board.GetSelectedItem());
        }

        [Fact]
        public void HorizontalBoardStopsPullingToItsEndOnceTheGlideToItEnds()
        {
            Clipper clip = Ui.Add<Clipper>("clip");
            clip.begin = new Vector2(0, -1);
            clip.end = new Vector2(3, 1);
            Ui.Box(clip, new Vector3(1.5f, 0, 1), new Vector3(3, 2, 1));
            ColumnBoard board = Ui.Add<ColumnBoard>("list");
            board.clipper = clip;
            board.scroll_root = new GameObject("root").transform;
            board.scroll_root.SetParent(board.transform, false);
            ScrollBoardItemH[] cols = new ScrollBoardItemH[6];
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i] = Ui.Add<ScrollBoardItemH>("col" + i, board.scroll_root);
                cols[i].col = Ui.Box(cols[i], new Vector3(0.5f, 0, 0), new Vector3(1, 1, 1));
            }
            board.Build(cols);
            Engine.Step();
            Ui.Drag(new Vector3(2.5f, 0, 0), new Vector3(0.5f, 0, 0), 4);
            Engine.Step(120);
            // Six columns of width 1 in a 3-wide view glide to -3, that is 3 - 6, after the
            // leftward drag.
            Assert.Equal(-3f, board.scroll_root.localPosition.x, 3);
            Ui.Tap(cols[5].transform.position + new Vector3(0.5f, 0, 0));

            // Dragged back to the start, the list stays there when its columns are laid out again.
            Ui.Drag(new Vector3(0.5f, 0, 0), new Vector3(2.5f, 0, 0), 4);
            Engine.Step(120);
            // MarkRearrange asks for the columns to be laid out again; the following steps must
            // leave the list at 0 rather than pull it back to its end.
            board.MarkRearrange();
            Engine.Step(120);
            Assert.Equal(0f, board.scroll_root.localPosition.x, 3);
        }

        [Fact]
        public void FadeEndsWithOnFadeEndAndKeepsTheBackButtonStack()
        {
            Callbacks screen = Ui.Add<Callbacks>("screen");
            AlphaFader panel = Ui.Add<AlphaFader>("panel");
            panel.SetCallback(screen.gameObject);
            MeshSprite s = Ui.Add<MeshSprite>("bg", panel.transform);
            s.shader = Shader.Find("DSCommon/UI/Basic");
            s.SetTexture(new Texture2D(8, 8));
            ButtonControl back = Button("btn_back", screen, "OnBtnBack");
            back.transform.SetParent(panel.transform, false);
            panel.synced_back_button = back;
            Engine.Step();

            panel.FadeIn();
            Engine.Step(3);
            float a = s.GetComponent<MeshRenderer>().sharedMaterial.color.a;
            Assert.InRange(a, 0.01f, 0.99f);
            // Mid-fade the alpha lies between the ends, and the back key is consumed without
            // calling any screen method.
            Assert.True(AlphaFader.ApplyBackButton(), "a fading panel swallows the back key");
            Assert.Empty(screen.calls);
            Engine.RunUntil(() => screen.calls.Count > 0, 60);
            Assert.Equal(new[] { "faded in" }, screen.calls);

            Assert.True(AlphaFader.ApplyBackButton());
            // After the fade-in, the back key reaches the panel's synced_back_button and calls
            // OnBtnBack with it.
            Assert.Equal("back:btn_back", screen.calls[1]);
            panel.FadeOut();
            Engine.RunUntil(() => screen.calls.Count > 2, 60);
            Assert.Equal("faded out", screen.calls[2]);
            // After the fade-out, the back key finds no button and ApplyBackButton returns false.
            Assert.False(AlphaFader.ApplyBackButton(), "the stack is empty again");
        }

        /// <summary>
        /// Builds a label holding the starting text, adds a TextInputControl with the given
        /// max_length, and steps once so the control starts before any typing.
        /// </summary>
        static TextInputControl Field(string text, int max_length)
        {
            TextLabel l = Ui.Label("input_name");
            l.SetText(text);
            TextInputControl input = l.gameObject.AddComponent<TextInputControl>();
            input.max_length = max_length;
            Engine.Step();
            return input;
        }

        /// <summary>
        /// Injects the text and any key presses, then steps once so a focused field reads them.
        /// </summary>
        static void Type(string text, params KeyCode[] keys)
        {
            Input.InjectText(text);
            foreach (KeyCode k in keys) Input.InjectKeyDown(k);
            Engine.Step();
        }

        [Fact]
        public void FocusedTextFieldTakesTheTypedTextIntoItsLabelCutToMaxLength()
        {
            TextInputControl input = Field("Gar", 6);
            TextLabel label = input.GetComponent<TextLabel>();
            Type("x");
            // Without focus, typed text is ignored.
            Assert.Equal("Gar", label.text);

            input.SetFocus();
            Engine.Step();
            Type("ri");
            Assert.Equal("Garri", label.text);
            Type("Nex");
            // Adding Nex to Garri would give eight characters, so the text is cut to max_length 6,
            // GarriN, both in GetText and in the label.
            Assert.Equal("GarriN", input.GetText());
            Assert.Equal("GarriN", label.text);
        }
    }
}
