// Stand-in for MvvmValidation: a ValidationHelper keeps rules per target name and runs them;
// RuleResult is one rule's outcome; NotifyDataErrorInfoAdapter reports the helper's errors
// through INotifyDataErrorInfo (HasErrors, GetErrors, ErrorsChanged).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace MvvmValidation
{
    public class RuleResult
    {
        private readonly List<string> errors = new List<string>();

        public bool IsValid => errors.Count == 0;

        public IEnumerable<string> Errors => errors;

        public static RuleResult Valid()
        {
            return new RuleResult();
        }

        public static RuleResult Invalid(string error)
        {
            var result = new RuleResult();
            result.AddError(error);
            return result;
        }

        public static RuleResult Assert(bool condition, string errorMessage)
        {
            return condition ? Valid() : Invalid(errorMessage);
        }

        public void AddError(string error)
        {
            errors.Add(error);
        }
    }

    /// <summary>
    /// Unlike MvvmValidation, whose ErrorList holds ValidationError objects that carry a Target and
    /// an ErrorText, this stub lists each error as a pair of target name and error text.
    /// </summary>
    public class ValidationResult
    {
        internal ValidationResult(IEnumerable<KeyValuePair<string, string>> errors)
        {
            ErrorList = errors.ToList();
        }

        public bool IsValid => ErrorList.Count == 0;

        /// <summary>Target name and error text of every failed rule.</summary>
        public IList<KeyValuePair<string, string>> ErrorList { get; }

        public override string ToString()
        {
            return string.Join(Environment.NewLine, ErrorList.Select(e => e.Value));
        }
    }

    public class ValidationResultChangedEventArgs : EventArgs
    {
        internal ValidationResultChangedEventArgs(string target)
        {
            Target = target;
        }

        public string Target { get; }
    }

    public class ValidationHelper
    {
        private readonly List<KeyValuePair<string, Func<RuleResult>>> rules = new List<KeyValuePair<string, Func<RuleResult>>>();
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();

        public event EventHandler<ValidationResultChangedEventArgs> ResultChanged;

        public void AddRule(string targetName, Func<RuleResult> validateDelegate)
        {
            rules.Add(new KeyValuePair<string, Func<RuleResult>>(targetName, validateDelegate));
        }

        /// <summary>The property must not be null, empty or white space.</summary>
        public void AddRequiredRule(Expression<Func<object>> propertyExpression, string errorMessage)
        {
            var body = propertyExpression.Body is UnaryExpression unary ? unary.Operand : propertyExpression.Body;
            var name = ((MemberExpression)body).Member.Name;
            var getter = propertyExpression.Compile();
            AddRule(name, () =>
            {
                var value = getter();
                return RuleResult.Assert(value != null && !string.IsNullOrWhiteSpace(value.ToString()), errorMessage);
            });
        }

        public ValidationResult ValidateAll()
        {
            foreach (var target in rules.Select(r => r.Key).Distinct().ToList())
            {
                Validate(target);
            }

            return GetResult();
        }

        public ValidationResult Validate(string target)
        {
            var found = rules.Where(r => r.Key == target).SelectMany(r => r.Value().Errors).ToList();
            List<string> old;
            errors.TryGetValue(target, out old);
            errors[target] = found;
            if (old == null || !old.SequenceEqual(found))
            {
                ResultChanged?.Invoke(this, new ValidationResultChangedEventArgs(target));
            }

            return new ValidationResult(found.Select(e => new KeyValuePair<string, string>(target, e)));
        }

        public ValidationResult GetResult()
        {
            return new ValidationResult(errors.SelectMany(t => t.Value.Select(e => new KeyValuePair<string, string>(t.Key, e))));
        }

        public IEnumerable<string> GetErrors(string target)
        {
            List<string> list;
            return target != null && errors.TryGetValue(target, out list) ? list : Enumerable.Empty<string>();
        }
    }

    /// <summary>INotifyDataErrorInfo over a ValidationHelper, for bindings and HasErrors.</summary>
    public class NotifyDataErrorInfoAdapter : INotifyDataErrorInfo
    {
        private readonly ValidationHelper validator;

        public NotifyDataErrorInfoAdapter(ValidationHelper validator)
        {
            this.validator = validator;
            validator.ResultChanged += (s, e) => ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(e.Target));
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => !validator.GetResult().IsValid;

        public IEnumerable GetErrors(string propertyName)
        {
            return validator.GetErrors(propertyName).ToList();
        }
    }
}
