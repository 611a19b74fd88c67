using System.ComponentModel.DataAnnotations;

namespace Common.Attributes
{
    /// <summary>
    /// An Iranian national code: ten digits whose last digit is the check digit of the first nine.
    /// An empty value passes; [Required] decides whether one must be given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public class NationalCodeAttribute : ValidationAttribute
    {
        public NationalCodeAttribute() : base("کد ملی وارد شده معتبر نیست")
        {
        }

        public override bool IsValid(object value)
        {
            var code = value?.ToString();
            return string.IsNullOrWhiteSpace(code) || IsValidNationalCode(code.Trim());
        }

        public static bool IsValidNationalCode(string code)
        {
            if (code.Length != 10 || !code.All(char.IsAsciiDigit) || code.Distinct().Count() == 1)
                return false;
            var sum = 0;
            for (var i = 0; i < 9; i++)
                sum += (code[i] - '0') * (10 - i);
            var remainder = sum % 11;
            var check = code[9] - '0';
            return remainder < 2 ? check == remainder : check == 11 - remainder;
        }
    }
}
