/*
 * Reports that a winding system has neutrals whenever its winding from ProfilTypes has a Terminals
 * count other than 3.
 */
namespace Peldetix.Toolbox.Library.Extensions
{
    using Database.Entities;
    using DataAdapter;

    public static class EntityExtensions
    {
        public static bool HasNeutrals(this WindingSystem ws)
        {
            return ProfilTypes.GetWinding(ws.WSystem).Terminals != 3;
        }
    }
}
