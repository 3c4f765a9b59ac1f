using System;
using System.Collections;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using MvvmValidation;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    /// <summary>
    /// Observable object with rule based validation: the rules are registered on Validator, each
    /// setter calls ValidateProperty, and the results are reported through INotifyDataErrorInfo.
    /// </summary>
    public abstract class ValidatableObservableObject : ObservableObject, INotifyDataErrorInfo
    {
        private readonly NotifyDataErrorInfoAdapter errorInfoAdapter;

        protected ValidatableObservableObject()
        {
            Validator = new ValidationHelper();
            errorInfoAdapter = new NotifyDataErrorInfoAdapter(Validator);
            errorInfoAdapter.ErrorsChanged += (s, e) => ErrorsChanged?.Invoke(this, e);
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => errorInfoAdapter.HasErrors;

        protected ValidationHelper Validator { get; }

        public IEnumerable GetErrors(string propertyName)
        {
            return errorInfoAdapter.GetErrors(propertyName);
        }

        protected void ValidateProperty(string propertyName)
        {
            Validator.Validate(propertyName);
        }
    }
}
