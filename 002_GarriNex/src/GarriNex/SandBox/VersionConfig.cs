/*
 * Remembers which patches a version config lists. LoadVersionConfig adds each name in its
 * patch_list array to a static set, and IsPatchApplied tests membership.
 */
namespace GarriNex.SandBox
{
    public class VersionConfig
    {
        static System.Collections.Generic.HashSet<string> patch_list = new System.Collections.Generic.HashSet<string>();

        public static void LoadVersionConfig(TelteLor.MiniJSON.JsonDic version_config)
        {
            // A null config leaves the set unchanged.
            if (null == version_config)
                return;

            foreach (string item in version_config.GetArray("patch_list"))
            {
                // The set only grows across loads, and duplicates are ignored.
                patch_list.Add(item);
            }
        }

        public static bool IsPatchApplied(string patch_date)
        {
            return patch_list.Contains(patch_date);
        }
    } // end of class VersionConfig
}
