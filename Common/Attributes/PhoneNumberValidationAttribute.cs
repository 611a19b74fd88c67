using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace Common.Attributes
{
    /// <summary>
    /// An Iranian phone number: a mobile number (09xxxxxxxxx, or +989/00989/989 followed by nine
    /// digits) or a landline with its area code (0 and ten digits). An empty value passes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public class PhoneNumberValidationAttribute : ValidationAttribute
    {
        private static readonly Regex Pattern = new(@"^((\+|00)?98|0)9\d{9}$|^0[1-8]\d{9}$", RegexOptions.Compiled);

        public PhoneNumberValidationAttribute() : base("شماره تلفن وارد شده معتبر نیست")
        {
        }

        public override bool IsValid(object value)
        {
            var number = value?.ToString();
            return string.IsNullOrWhiteSpace(number) || Pattern.IsMatch(number.Trim());
        }
    }
}
