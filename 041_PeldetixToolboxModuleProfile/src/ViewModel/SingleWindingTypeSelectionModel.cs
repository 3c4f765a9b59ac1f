/*
 * Selection entry for a winding type that, chosen as primary, yields a primary and a secondary
 * model of that same type, so at least two winding systems are required. For any other winding
 * system it yields one model built against the primary model's winding type.
 */
using Peldetix.DataAdapter;
using ProfilTypes = Peldetix.DataAdapter.ProfilTypes;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public class SingleWindingTypeSelectionModel : WindingTypeSelectionModel
    {
        /// <summary>
        /// Raises the base minimum of one, because picking this type as primary already produces
        /// two winding systems.
        /// </summary>
        private const int MinWindingCount = 2;

        public SingleWindingTypeSelectionModel(ProfilTypes.strWinding winding)
            : base(winding)
        {
        }

        public override int MinimumWindingSystemCount
        {
            get { return MinWindingCount; }
        }

        public override WindingTypeModel[] GetWindingTypeModels(DataAdapter.DataAdapter.WS windingSystem, WindingTypeModel primaryWindingTypeModel)
        {
            if (windingSystem == DataAdapter.DataAdapter.WS.Primary)
            {
                WindingTypeModel primary = new WindingTypeModel(DataAdapter.DataAdapter.WS.Primary, WindingType);
                // Passing the primary's winding type, which here is this same type, makes the
                // secondary load its voltages and the vector groups of the type-with-itself
                // combination.
                WindingTypeModel secondary = new WindingTypeModel(DataAdapter.DataAdapter.WS.Secondary, WindingType, primary.WindingType);

                return new[] 
                { 
                    primary,
                    secondary
                };
            }
            else
            {
                WindingTypeModel other = new WindingTypeModel(windingSystem, WindingType, primaryWindingTypeModel.WindingType);

                return new[] { other };
            }
        }
    }
}
