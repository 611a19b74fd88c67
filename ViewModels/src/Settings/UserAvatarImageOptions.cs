/*
 * Maximum width and height limits for user avatar images.
 */
namespace ViewModels.Settings
{
    public class UserAvatarImageOptions
    {

        public int MaxWidth { get; set; }

        public int MaxHeight { get; set; }
    }
}
