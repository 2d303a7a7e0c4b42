/*
 * Checks two data services: a JsonDic holding mixed value types is serialised, parsed back and
 * written to and read from a keyed file, and the MultiLangTable singleton formats strings, falls
 * back to the key, fills MultiLangTextLabel and swaps fonts as its language changes. Each test
 * starts from Engine.Reset, and the language test always puts the shared table back to Korean in
 * its finally block.
 */
using System.Collections.Generic;
using System.IO;
using TelteLor.MiniJSON;
using TelteLor.UI;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>TelteLor's data jobs: JSON dictionaries and the string table.</summary>
    public class TelteDataTests
    {
        public TelteDataTests() { Engine.Reset(); }

        [Fact]
        public void JsonDicRoundTripsThroughJsonAndItsFile()
        {
            JsonDic d = new JsonDic { { "name", "가디언" }, { "level", 12 }, { "rate", 0.5f }, { "open", true }, { "none", null },
                { "list", new List<object> { 1, "two" } }, { "sub", new JsonDic { { "id", 9L } } } };
            JsonDic back = (JsonDic)Json.Deserialize(d.ConvertToString());
            Assert.Equal("가디언", back.GetString("name"));
            Assert.Equal(12, back.GetInt("level"));
            Assert.Equal(0.5, back.GetDouble("rate"));
            Assert.True(back.GetBool("open"));
            Assert.Null(back["none"]);
            // Numbers inside a parsed list come back as double, so the int 1 is expected as 1.0
            // while the string keeps its type.
            Assert.Equal(new List<object> { 1.0, "two" }, back.GetArray("list"));
            Assert.Equal(9L, back.GetDic("sub").GetLong("id"));
            // A key that is absent reads as 0 instead of throwing.
            Assert.Equal(0, back.GetInt("missing"));

            string path = Path.Combine(Application.temporaryCachePath, "jsondic-test.json");
            back.WriteToFile(path, "key");
            Assert.Equal(12, JsonDic.ReadFromFile(path, "key").GetInt("level"));
            File.Delete(path);
            // Once the file is deleted, ReadFromFile returns null, and a truncated document makes
            // Deserialize return null as well.
            Assert.Null(JsonDic.ReadFromFile(path, "key"));
            Assert.Null(Json.Deserialize("{\"a\": "));
        }

        [Fact]
        public void StringTableFormatsArgumentsAndFollowsTheLanguage()
        {
            MultiLangTable t = MultiLangTable.instance;
            Assert.Equal(MultiLangType.KOREAN, MultiLangTable.GetCurLanguage());
            Assert.Equal("전투 2/5", MultiLangTable.GetString("BATTLE_UI_BATTLE_COUNT", 2, 5));
            Assert.True(MultiLangTable.HasString("BATTLE_RESULT_WIN"));
            // A key with no entry comes back unchanged as its own text.
            Assert.Equal("NO_SUCH_KEY", MultiLangTable.GetString("NO_SUCH_KEY"));
            Font org = new Font("Default");
            Assert.Same(org, MultiLangTable.RenewFont(org));

            TextLabel label = Ui.Label("title");
            label.gameObject.AddComponent<MultiLangTextLabel>().text_id = "BATTLE_RESULT_WIN";
            // The label gets its text from text_id only after frames run, so the test steps twice
            // before reading it.
            Engine.Step(2);
            Assert.Equal("승리", label.text);

            int rev = MultiLangTable.revision_id;
            try
            {
                t.SetLanguage(MultiLangType.ENGLISH);
                Engine.Step(2);
                Assert.Equal("Victory", Ui.Letters(label));
                // Each language change raises revision_id by exactly one.
                Assert.Equal(rev + 1, MultiLangTable.revision_id);
                Assert.Equal("Battle 2/5", MultiLangTable.GetString("BATTLE_UI_BATTLE_COUNT", 2, 5));
                Assert.Equal("en", t.GetLanguageCode());
                t.SetLanguage(MultiLangType.JAPANESE);
                Font jp = MultiLangTable.RenewFont(org);
                Assert.Equal("NotoSansJP", jp.name);
                t.SetLanguage(MultiLangType.KOREAN);
                // Switching back to Korean maps the Japanese font back to the very Font object
                // first passed in.
                Assert.Same(org, MultiLangTable.RenewFont(jp));
            }
            finally { t.SetLanguage(MultiLangType.KOREAN); }
        }
    }
}
