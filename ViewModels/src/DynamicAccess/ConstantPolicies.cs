/*
 * Holds the policy name and claim type, both the string "DynamicPermission".
 */
namespace ViewModels.DynamicAccess
{
    public class ConstantPolicies
    {
        public const string DynamicPermission = nameof(DynamicPermission);
        public const string DynamicPermissionClaimType = nameof(DynamicPermission);
    }
}
