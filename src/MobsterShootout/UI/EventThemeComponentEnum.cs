/*
 * Names the parts of an event theme that can be addressed separately.
 */
namespace MobsterShootout.UI
{
    public enum EventThemeComponentEnum
    {
        Background,
        TitleText,
        TimerText,
        DescriptionText
    }
}
