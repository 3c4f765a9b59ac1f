/*
 * Carries a profile id, a check object, and header and result data sources as an MVVM Light
 * message. The constructors differ only in the sender and target they pass to MessageBase, and
 * they all assign their payload through Set. The header-only constructor leaves Result null.
 * ProfileId and CurrentCheckObj cannot change after construction, while Header and Result can
 * still be replaced by receivers.
 */
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;

namespace Peldetix.Toolbox.Library.MVVM.CommonMessages
{
    public class WrResultUpdateMessage : MessageBase
    {

        /// <summary>
        /// A new header without a result yet.
        /// </summary>
        public WrResultUpdateMessage(int profileId, TrafoCheck trafoCheck, IIdentDataSource<WRHeader> header)
            : this(profileId, trafoCheck, header, null)
        {
        }

        public WrResultUpdateMessage(int profileId, TrafoCheck trafoCheck, IIdentDataSource<WRHeader> header, IIdentDataSource<WrResultCalculated> result)
        {
            Set(profileId, trafoCheck, header, result);
        }

        public WrResultUpdateMessage(object sender, int profileId, TrafoCheck trafoCheck, IIdentDataSource<WRHeader> header, IIdentDataSource<WrResultCalculated> result) : base(sender)
        {
            Set(profileId, trafoCheck, header, result);
        }

        public WrResultUpdateMessage(object sender, object target, int profileId, TrafoCheck trafoCheck, IIdentDataSource<WRHeader> header, IIdentDataSource<WrResultCalculated> result) : base(sender, target)
        {
            Set(profileId, trafoCheck, header, result);
        }

        public int ProfileId { get; private set; }
        public TrafoCheck CurrentCheckObj { get; private set; }
        public IIdentDataSource<WRHeader> Header { get; set; }
        public IIdentDataSource<WrResultCalculated> Result { get; set; }

        /// <summary>
        /// Shared by all the constructors so that each one assigns the four values in the same way.
        /// </summary>
        private void Set(int id, TrafoCheck trafoCheck, IIdentDataSource<WRHeader> header, IIdentDataSource<WrResultCalculated> result)
        {
            ProfileId = id;
            CurrentCheckObj = trafoCheck;
            Header = header;
            Result = result;
        }
    }
}
