// Stands in for XNA's StorageContainer, which MonoGame lacks; the ElsaLio engine stand-in (B2Storage) uses it.
namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// Names the folder of one save container (see ElsaLio.Save.B2Storage).
    /// </summary>
    public class StorageContainer
    {
        internal readonly string Folder;

        internal StorageContainer(string folder)
        {
            Folder = folder;
        }
    }
}
