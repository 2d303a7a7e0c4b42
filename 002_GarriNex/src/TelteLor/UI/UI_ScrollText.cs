/*
 * Shows a long string as a scroll list of pooled one-line labels. SetText removes the old items
 * and splits the message into lines with the template label's BuildLineString. It then spawns one
 * label per line, up to limit_line_count when that is positive, and hands them to the base class
 * through items and PostBuildItemList. The template is hidden in Awake and is used only as the
 * spawn source.
 */
using TelteLor.Scene;
using System.Collections.Generic;
using UnityEngine;

namespace TelteLor.UI
{
    public class UI_ScrollText : ScrollBoardControl
    {
        public Clipper parent_clipper;
        public UI_ScrollText_Item template;

        public int limit_line_count = 0;

        string text;

        public override void Awake()
        {
            base.Awake();
            template.gameObject.SetActive(false);
        }

        public override void DeleteItem(ScrollBoardItem item)
        {
            // Items go back to the pool rather than being destroyed, matching Pool.Spawn in
            // MakeLabelItem.
            Pool.Despawn(item.transform);
        }

        UI_ScrollText_Item MakeLabelItem()
        {
            GameObject newone = Pool.Spawn(template.transform).gameObject;
            newone.gameObject.SetActive(true);
            ChildAttachData.AttachToParent(scroll_root, newone);

            UI_ScrollText_Item new_item = newone.GetComponent<UI_ScrollText_Item>();
            // Each spawned label is clipped by parent_clipper and points back to this list as its
            // owner.
            new_item.label.clipper_parent = parent_clipper;
            new_item.owner = this;
            return new_item;
        }

        public void SetText(string message)
        {
            RemoveAllItems();

            text = message;
            List<string> split_list = new List<string>();

            int message_idx = 0;
            while(message_idx != -1)
            {
                // BuildLineString advances message_idx by reference and sets it to -1 after the
                // last line, which ends the loop.
                split_list.Add(template.label.BuildLineString(ref message_idx, message));
            }

            List<UI_ScrollText_Item> new_items = new List<UI_ScrollText_Item>();
            // A positive limit keeps only the first lines; for example, a limit of 3 with 5 split
            // lines shows 3 labels.
            if(limit_line_count > 0)
            {
                int line_count = 0;
                foreach(string split_line in split_list)
                {
                    if(line_count < limit_line_count)
                    {
                        UI_ScrollText_Item new_item = MakeLabelItem();
                        new_item.label.SetText(split_line);
                        new_items.Add(new_item);
                        ++line_count;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                foreach(string split_line in split_list)
                {
                    UI_ScrollText_Item new_item = MakeLabelItem();
                    new_item.label.SetText(split_line);
                    new_items.Add(new_item);
                }
            }
            items = new_items.ToArray();
            base.PostBuildItemList();
        }

        public void ClipperRestore(Clipper parrent_clipper)
        {
            Clipper.Setup_R(scroll_root.gameObject, clipper);
            Clipper.Setup_R_ParentClipper(gameObject, parrent_clipper);
        }

        //---------------------------------------------------------------
        // override function
        //---------------------------------------------------------------
        public override string ToString()
        {
            // Returns the message from the last SetText, or null before any call.
            return text;
        }
    }

    public class UI_ScrollText_Item : ScrollBoardItem
    {
        public TextLabel label;
    }
}
