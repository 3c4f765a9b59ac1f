/*
 * Selection entry for the CT5 arrangement, which always consists of exactly two winding systems,
 * both of winding type Winding_C_, with fixed tap lists: one tap on the primary and ten on the
 * secondary. It has no winding type of its own, is always offered as a primary choice, and builds
 * both models at once when asked for the primary system.
 */
using System;
using Peldetix.DataAdapter;
using ProfilTypes = Peldetix.DataAdapter.ProfilTypes;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public class WindingTypeSelectionModelCt5 : WindingTypeSelectionModel
    {
        private const int FixWindingCount = 2;

        public WindingTypeSelectionModelCt5()
            : base("CT5")
        {
        }

        /// <summary>
        /// Minimum and maximum are both two, so the winding system count cannot be changed.
        /// </summary>
        public override int MaximumWindingSystemCount
        {
            get { return FixWindingCount; }
        }

        public override int MinimumWindingSystemCount
        {
            get { return FixWindingCount; }
        }

        /// <summary>
        /// Overridden because the base check would look up a null WindingType and find no
        /// combination.
        /// </summary>
        public override bool CanBePrimaryWinding
        {
            get { return true; }
        }

        public override WindingTypeModel[] GetWindingTypeModels(DataAdapter.DataAdapter.WS windingSystem, WindingTypeModel primaryWindingTypeModel)
        {
            // Both systems are created together here, so a request for any other system is
            // rejected.
            if (windingSystem != DataAdapter.DataAdapter.WS.Primary)
                throw new ArgumentOutOfRangeException("windingSystem", "Invalid winding system given. Only primary is allowed.");

            WindingTypeModel.TapInfo[] primaryTaps =
            {
                new WindingTypeModel.TapInfo("H1-H2")
            };

            WindingTypeModel.TapInfo[] secondaryTaps =
            {
                new WindingTypeModel.TapInfo("X1-X2"),
                new WindingTypeModel.TapInfo("X1-X3"),
                new WindingTypeModel.TapInfo("X1-X4"),
                new WindingTypeModel.TapInfo("X1-X5"),
                new WindingTypeModel.TapInfo("X2-X3"),
                new WindingTypeModel.TapInfo("X2-X4"),
                new WindingTypeModel.TapInfo("X2-X5"),
                new WindingTypeModel.TapInfo("X3-X4"),
                new WindingTypeModel.TapInfo("X3-X5"),
                new WindingTypeModel.TapInfo("X4-X5"),
            };


            // With fixed taps and the default first tap of 1, LastTap becomes "1" and tap editing
            // is disabled.
            var primaryModel = new WindingTypeModel(DataAdapter.DataAdapter.WS.Primary
                                                               , ProfilTypes.strWinding.Winding_C_
                                                               , fixedTapInfos: primaryTaps);

            // The initializer runs after construction, when the vector groups of the Winding_C_
            // combination with itself are already loaded; if fewer than two exist,
            // SelectedVectorGroups returns null.
            var secondaryWindingTypeModel = new WindingTypeModel(DataAdapter.DataAdapter.WS.Secondary
                                                                 , ProfilTypes.strWinding.Winding_C_
                                                                 , primaryModel.WindingType
                                                                 , fixedTapInfos: secondaryTaps)
            {
                SelectedVectorGroupIndex = 1
            };

            return new[] { primaryModel, secondaryWindingTypeModel };
        }
    }
}
