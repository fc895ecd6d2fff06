/*
 * Supplies the auto-select presets, either as a fixed default set of four or as copies of those
 * stored in a Config. When the Config holds none, it falls back to the defaults. Both methods
 * return a fresh ObservableCollection, so callers can bind to it or edit it without touching the
 * Config's own list.
 */
using Models;
using System.Collections.ObjectModel;

namespace TelreTor.Services
{
    public class AutoSelectService
    {
        #region Service Constructor

        public AutoSelectService()
        {
        }

        #endregion

        #region Auto Select Management

        /// <summary>
        /// Builds the four defaults in order: A=30, B=60, C=90, D=120. Each loop pass matches
        /// exactly one of the i checks, so adding a fifth preset needs both a larger loop bound and
        /// a new branch.
        /// </summary>
        public ObservableCollection<AutoSelect> GetNewAutoSelect()
        {
            ObservableCollection<AutoSelect> lstNewAutoSelect = new ObservableCollection<AutoSelect>();

            //Create Standard AutoSelect constraints for duration hunting 30, 60, 90, 120
            //Preset A - Pre Selects
            for (int i = 0; i < 4; i++)
            {
                AutoSelect autoSelect = new AutoSelect();

                if (i == 0)
                {
                    autoSelect.PresetName = "Preset A";
                    autoSelect.PresetLength = 30;
                }
                if (i == 1)
                {
                    autoSelect.PresetName = "Preset B";
                    autoSelect.PresetLength = 60;
                }
                if (i == 2)
                {
                    autoSelect.PresetName = "Preset C";
                    autoSelect.PresetLength = 90;
                }
                if (i == 3)
                {
                    autoSelect.PresetName = "Preset D";
                    autoSelect.PresetLength = 120;
                }

                lstNewAutoSelect.Add(autoSelect);
            }

            return lstNewAutoSelect;

        }

        public ObservableCollection<AutoSelect> GetAutoSelectFromConfig(Config config)
        {
            ObservableCollection<AutoSelect> lstAutoSelect = new ObservableCollection<AutoSelect>();

            foreach (AutoSelect item in config.AutoSelect)
            {
                AutoSelect autoSelect = new AutoSelect(item);
                lstAutoSelect.Add(autoSelect);
            }

            // An empty stored list means no presets were saved, so the four defaults are returned
            // instead; for example, a Config with zero entries yields Presets A to D.
            if (lstAutoSelect.Count > 0) return lstAutoSelect;

            lstAutoSelect = GetNewAutoSelect();

            return lstAutoSelect;
        }

        #endregion


    }
}
