// Stands in for XNA's StorageContainer (missing from MonoGame) for the ElsaLio engine stand-in, which is not available.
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
