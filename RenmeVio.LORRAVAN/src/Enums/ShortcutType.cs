/*
 * Lists shortcut kinds; TextShortcut, value zero, is the only one.
 */
namespace RenmeVio.LORRAVAN.Enums
{
    public enum ShortcutType
    {
        TextShortcut = 0,
    }
}
