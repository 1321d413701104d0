// Stands in for the ElsaLio engine, which is not available: a small working replacement on MonoGame.
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;

namespace ElsaLio.Save
{
    public class B2ContainerParameters
    {
        public static B2ContainerParameters Create()
        {
            return new B2ContainerParameters();
        }
    }

    /// <summary>
    /// Saves are XML files (XmlSerializer) in a folder per container under the user's data folder:
    /// $XDG_DATA_HOME (or ~/.local/share) on Linux, LocalApplicationData elsewhere, then
    /// TheAmazingGoblinsWorkshop/&lt;container&gt;.
    /// </summary>
    public class B2Storage
    {
        internal B2Storage() { }

        public StorageContainer GetContainer(string name, B2ContainerParameters parameters)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "TheAmazingGoblinsWorkshop", name);
            Directory.CreateDirectory(folder);
            return new StorageContainer(folder);
        }

        /// <summary>
        /// Throws when the file is missing.
        /// </summary>
        public T LoadData<T>(string file, StorageContainer container)
        {
            using (FileStream stream = File.OpenRead(Path.Combine(container.Folder, file)))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        /// <summary>
        /// Without overwrite, an existing file is left alone and an IOException thrown.
        /// </summary>
        public void SaveData<T>(string file, T data, StorageContainer container, bool overwrite)
        {
            FileMode mode = overwrite ? FileMode.Create : FileMode.CreateNew;
            using (FileStream stream = new FileStream(Path.Combine(container.Folder, file), mode))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, data);
            }
        }
    }
}
