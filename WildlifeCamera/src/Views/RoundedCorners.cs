/*
 * Which corners to round: none, left, right or all.
 */
namespace WildlifeCamera.Views
{
    public enum RoundedCorners
    {
        None, Left, Right, All
    }
}
