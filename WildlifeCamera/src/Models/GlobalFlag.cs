/*
 * Holds a string constant that serves as the key for a list of deleted file ids.
 */
namespace WildlifeCamera.Models
{
    public static class GlobalFlag
    {
        public const string DeletedFileIdsList = "DeletedFileIdsList";
    }
}
