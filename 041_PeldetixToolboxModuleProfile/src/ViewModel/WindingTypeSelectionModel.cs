/*
 * Entry in a list of selectable winding types, tying a winding type to its display text, an
 * enabled flag and bounds on how many winding systems may be used. Which types can start a profile
 * and which may follow them is read from the global table of primary/secondary winding
 * combinations. GetWindingTypeModels turns a choice into WindingTypeModel objects, and subclasses
 * override the counts and this method for types that produce several systems.
 */
using System;
using System.Linq;

using GalaSoft.MvvmLight;

using Peldetix.DataAdapter;
using ProfilTypes = Peldetix.DataAdapter.ProfilTypes;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public class WindingTypeSelectionModel : ObservableObject
    {
        public const int MinWindingSystems = 1;
        public const int MaxWindingSystems = 10;

        private string description;
        private bool isEnabled;

        public WindingTypeSelectionModel(ProfilTypes.strWinding winding)
        {
            this.WindingType = winding ?? throw new ArgumentNullException(nameof(winding));
            this.Description = winding.PrimText;
        }

        /// <summary>
        /// Leaves WindingType null, for subclasses that describe a fixed arrangement rather than
        /// one winding type.
        /// </summary>
        protected WindingTypeSelectionModel(string description)
        {
            this.Description = description;
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }

        public ProfilTypes.strWinding WindingType { get; }

        public virtual int MaximumWindingSystemCount => MaxWindingSystems;

        public virtual int MinimumWindingSystemCount => MinWindingSystems;

        /// <summary>
        /// True when at least one known combination lists this type as primary.
        /// </summary>
        public virtual bool CanBePrimaryWinding =>
            ProfilTypes.strWindingCombi.AllCombies.Any(x => x.TypPrim == WindingType);

        public virtual ProfilTypes.strWinding[] GetPossibleFollowingWinding()
        {
            // Returns an empty array rather than null; with a null WindingType no combination
            // matches anyway.
            if (!CanBePrimaryWinding || WindingType == null)
                return new ProfilTypes.strWinding[] { };

            // One entry per matching combination, in table order, so repeated combinations would
            // repeat a type.
            return (from next in ProfilTypes.strWindingCombi.AllCombies
                    where next.TypPrim == WindingType
                    select next.TypSec).ToArray();
        }

        public virtual WindingTypeModel[] GetWindingTypeModels(DataAdapter.DataAdapter.WS windingSystem,
                                                               WindingTypeModel primaryWindingTypeModel)
        {
            // Requires a non-null primary model; the new model takes its voltages and vector
            // groups from the primary's winding type.
            var other = new WindingTypeModel(windingSystem, WindingType, primaryWindingTypeModel.WindingType);

            return new[] { other };
        }
    }
}
