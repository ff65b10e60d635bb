/*
 * Copies sound and colour settings that are stored in PlayerPrefs under older key layouts into a
 * SettingsData, with one routine per SettingsMigrationCompany value. Any other value leaves data
 * untouched.
 */
using UnityEngine;

namespace Migration
{
    public static class SettingsMigration
    {
        public static void Migrate(SettingsData data, SettingsMigrationCompany company)
        {
            switch (company)
            {
                case SettingsMigrationCompany.Altetia:
                    MigrateAltetia(data);
                    break;
                case SettingsMigrationCompany.Ellavio:
                    MigrateEllavio(data);
                    break;
            }
        }

        private static void MigrateAltetia(SettingsData data)
        {
            // Each key is read only when it is present, so the values already in data act as
            // defaults for missing keys.
            if (PlayerPrefs.HasKey("SoundOn"))
            {
                // Any stored value other than 1 turns sound off.
                data.IsSound = PlayerPrefs.GetInt("SoundOn") == 1;
            }

            // The stored name is parsed as a LayoutColorAltetia, and its number becomes the colour
            // index. A name that is not in the enum makes Enum.Parse throw.
            if (PlayerPrefs.HasKey("LayoutColor"))
            {
                string strLayoutColor = PlayerPrefs.GetString("LayoutColor");
                if (!string.IsNullOrEmpty(strLayoutColor))
                {
                    LayoutColorAltetia layoutColor = (LayoutColorAltetia)System.Enum.Parse(typeof(LayoutColorAltetia), strLayoutColor);
                    data.ColorIndex = (int)layoutColor;
                }
            }
        }

        private static void MigrateEllavio(SettingsData data)
        {
            if (PlayerPrefs.HasKey("SoundOn"))
            {
                data.IsSound = PlayerPrefs.GetInt("SoundOn") == 1;
            }

            if (PlayerPrefs.HasKey("CurrentLayoutEllavio"))
            {
                // The stored integer is used directly as the colour index, unlike the name-based
                // value read in MigrateAltetia.
                data.ColorIndex = PlayerPrefs.GetInt("CurrentLayoutEllavio");
            }
        }

        /// <summary>
        /// The numeric values are the colour indices written to ColorIndex, so renumbering a member
        /// changes the colour a migrated player gets. For example, a stored name Purple gives index
        /// 2.
        /// </summary>
        public enum LayoutColorAltetia
        {
            Blue = 0,
            Red = 1,
            Purple = 2,
            Cyan = 3,
            Black = 4,
            Pink = 5
        }
    }
}
