/*
 * Text alignment options backed by long, numbered 0 to 4.
 */
namespace WildlifeCamera.Views
{
    public enum PickerTextAlignment : long
    {
        Left = 0,
        Center = 1,
        Right = 2,
        Justified = 3,
        Natural = 4
    }
}
