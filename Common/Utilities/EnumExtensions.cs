using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Common.Utilities
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The member's [Display] name, else its name.
        /// </summary>
        public static string GetEnumDisplayName(this Enum value)
        {
            var member = value.GetType().GetMember(value.ToString()).FirstOrDefault();
            return member?.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? value.ToString();
        }

        public static IEnumerable<T> GetValues<T>() where T : struct, Enum
        {
            return Enum.GetValues<T>();
        }

        /// <summary>
        /// The class's [Description] text, else its name.
        /// </summary>
        public static string GetClassDescription(this Type type)
        {
            return type.GetCustomAttribute<DescriptionAttribute>()?.Description ?? type.Name;
        }

        /// <summary>
        /// The type's [Display] or [DisplayName] name, else its name.
        /// </summary>
        public static string GetDisplayProperty(this Type type)
        {
            return type.GetCustomAttribute<DisplayAttribute>()?.GetName()
                   ?? type.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName
                   ?? type.Name;
        }
    }
}
