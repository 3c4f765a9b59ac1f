/*
 * View model for a dialog that edits a TrafoCheck together with an optional header entity of type
 * T. The caller ends the dialog with SaveChangesAsync, which stores both objects, or with
 * CancelChangesAsync, which reloads both from the database so that in-memory edits are discarded.
 * Each call opens its own short-lived context, and IsCancelled records which of the two ran last.
 * Validation failures during saving are reported as an error-dialog message instead of being
 * thrown.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Common;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.Queries;
using Peldetix.Toolbox.Library.MVVM.Extended;
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Threading.Tasks;

namespace Peldetix.Toolbox.Component.Dialog
{
    /// <summary>
    /// The class constraint lets the header be compared with null and used with
    /// context.Set&lt;T&gt;() in CancelChangesAsync.
    /// </summary>
    internal class TrafoCheckEditDialogViewModel<T> : ViewModelBase
        where T : class
    {
        public TrafoCheckEditDialogViewModel(TrafoCheck trafoCheck, T header)
        {
            TrafoCheckObject = trafoCheck;
            this.header = header;
        }

        public TrafoCheck TrafoCheckObject
        {
            get => trafoCheck;
            private set
            {
                trafoCheck = value;
                RaisePropertyChanged("TrafoCheckObject");
            }
        }

        public T HeaderObject
        {
            get => header;
            private set
            {
                header = value;
                RaisePropertyChanged("HeaderObject");
            }
        }

        /// <summary>
        /// Uses the current culture's short date format, with no time part.
        /// </summary>
        public string CheckDate => TrafoCheckObject.Date.ToShortDateString();

        public string CheckTime => TrafoCheckObject.Date.ToShortTimeString();

        /// <summary>
        /// Set false when saving starts and true when cancelling starts, so the caller can read it
        /// once the dialog closes.
        /// </summary>
        public bool IsCancelled { get; private set; }

        public async Task SaveChangesAsync()
        {
            try
            {
                IsCancelled = false;
                using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
                {
                    // The timestamp is set before attaching so that it is part of the update.
                    TrafoCheckObject.LastChangeTime = DateTime.Now;
                    context.TrafoChecks.Attach(TrafoCheckObject);
                    // The object was edited outside any context, so marking it Modified makes
                    // Entity Framework write all of its columns rather than tracking individual
                    // changes.
                    context.Entry(TrafoCheckObject).State = EntityState.Modified;

                    if (header != null)
                    {
                        // dynamic reads Id without needing a shared base type; a T without an Id
                        // property fails at runtime.
                        dynamic pHeader = header;
                        int headerId = pHeader.Id;
                        // Rather than attaching the header, the stored row is loaded by Id and
                        // SetValues copies the edited scalar values onto it. SingleAsync throws if
                        // no row, or more than one, matches. A T other than these four header
                        // types is not written, but the check still is.
                        if (header is TRHeader trHeader)
                        {
                            TRHeader oldTrHeader = await context.TRHeaders.SingleAsync(h => h.Id == headerId);
                            context.Entry(oldTrHeader).CurrentValues.SetValues(trHeader);
                        }
                        else if (header is WRHeader wrHeader)
                        {
                            WRHeader oldWrHeader = await context.WRHeaders.SingleAsync(h => h.Id == headerId);
                            context.Entry(oldWrHeader).CurrentValues.SetValues(wrHeader);
                        }
                        else if (header is CAPOHeader capoHeader)
                        {
                            CAPOHeader oldCapoHeader = await context.CAPOHeaders.SingleAsync(h => h.Id == headerId);
                            context.Entry(oldCapoHeader).CurrentValues.SetValues(capoHeader);
                        }
                        else if (header is CTHeader ctHeader)
                        {
                            CTHeader oldCtHeader = await context.CTHeaders.SingleAsync(h => h.Id == headerId);
                            context.Entry(oldCtHeader).CurrentValues.SetValues(ctHeader);
                        }
                    }
                    // The check and any header change are committed together in a single save.
                    await LongTimeoutSaver.SaveAsync(context);
                }
            }
            catch (DbEntityValidationException ex)
            {
                // Only validation errors are caught here; any other exception propagates to the
                // caller of SaveChangesAsync.
                string validation = Helpers.GetValidationErrorMessage(ex);
                Messenger.Default.Send(new ErrorDialogMessage(validation, null));
            }
        }

        public async Task CancelChangesAsync()
        {
            IsCancelled = true;
            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
            {
                // Attaching starts change tracking on the caller's own instance, so reloading
                // overwrites that same object with the stored values and discards the dialog's
                // edits.
                context.TrafoChecks.Attach(TrafoCheckObject);
                var entry = context.Entry(TrafoCheckObject);
                entry.CurrentValues.SetValues(entry.OriginalValues);
                await entry.ReloadAsync();

                if (HeaderObject != null)
                {
                    // Uses the generic Set<T>, so unlike saving, any entity type mapped in the
                    // context can be reverted.
                    context.Set<T>().Attach(HeaderObject);
                    var headerEntry = context.Entry(HeaderObject);
                    headerEntry.CurrentValues.SetValues(headerEntry.OriginalValues);
                    await headerEntry.ReloadAsync();
                }
            }
        }

        private TrafoCheck trafoCheck;
        private T header;
    }
}
