namespace WildlifeCamera.Droid.Renderers
{
    /// <summary>
    /// Native stand-in for WildlifeCamera.Views.CustomCheckBox. The Forms view draws itself here,
    /// so this renderer adds nothing; its click listener lives in Helpers.
    /// </summary>
    public static class CustomCheckBoxRenderer
    {
    }
}
