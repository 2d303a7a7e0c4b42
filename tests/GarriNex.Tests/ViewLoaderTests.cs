using System;
using System.Collections.Generic;
using System.IO;
using TelteLor.UI;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>Views: prefabs the engine stand-in builds from .prefab files under a Resources folder.</summary>
    public class ViewLoaderTests : IDisposable
    {
        public class ViewProbe : MonoBehaviour
        {
            public static int awakes;
            public ButtonControl ok_button;
            public TextLabel[] labels;
            public ViewRow row_source;
            void Awake() { awakes++; }
        }

        public class ViewRow : MonoBehaviour
        {
            public ViewProbe owner;
        }

        readonly string root = Path.Combine(Path.GetTempPath(), "garrinex-view-" + Guid.NewGuid().ToString("N"));
        readonly List<string> errors = new List<string>();

        public ViewLoaderTests()
        {
            Engine.Reset();
            Directory.CreateDirectory(Path.Combine(root, "ui"));
            Resources.roots.Insert(0, root);
            Application.logMessageReceived += OnLog;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Resources.roots.Remove(root);
            Directory.Delete(root, true);
        }

        void OnLog(string text, string trace, LogType type) { if (type != LogType.Log) errors.Add(text); }

        [Fact]
        public void ViewFileBuildsAPrefabThatInstantiateBringsIntoTheScene()
        {
            File.WriteAllText(Path.Combine(root, "ui", "UI_Probe.prefab"), @"{
                ""components"": [""TelteLor.UI.PopupPanel"", ""ViewProbe""],
                ""arrays"": { ""labels"": 2 },
                ""children"": { ""row_source"": { ""components"": [""ViewRow""], ""active"": false } } }");
            ViewProbe.awakes = 0;
            GameObject prefab = (GameObject)Resources.Load("ui/UI_Probe", typeof(GameObject));
            Assert.Same(prefab, Resources.Load<GameObject>("ui/UI_Probe"));
            Assert.Equal(0, ViewProbe.awakes);

            ViewProbe p = ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<ViewProbe>();
            Assert.Equal(1, ViewProbe.awakes);
            Assert.NotNull(p.GetComponent<PopupPanel>());
            Assert.Equal("ok_button", p.ok_button.name);
            Assert.Same(p.transform, p.ok_button.transform.parent);
            Assert.Same(p.ok_button.GetComponent<BoxCollider>(), p.ok_button.col);
            Assert.Equal(new[] { "labels[0]", "labels[1]" }, Array.ConvertAll(p.labels, l => l.name));
            Assert.False(p.row_source.gameObject.activeSelf);
            Assert.Same(p, p.row_source.owner);
            Assert.Empty(errors);
        }

        [Fact]
        public void MissingViewIsAnErrorNamingItsPathWhileOtherObjectsGetAPlaceholder()
        {
            Assert.Null(Resources.Load("ui/UI_Nothing", typeof(GameObject)));
            Assert.Equal(new[] { "Resources.Load: no view for ui/UI_Nothing" }, errors);
            Assert.False(((GameObject)Resources.Load("effect/fx_hit", typeof(GameObject))).activeSelf);
        }
    }
}
